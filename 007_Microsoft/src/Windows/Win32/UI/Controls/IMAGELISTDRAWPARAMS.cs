using System;
using System.Diagnostics;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32.UI.Controls;

/// <summary>
/// Image list handle; an IImageList can stand in for it, and one from ImageList_Create is freed
/// with ImageList_Destroy.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HIMAGELIST : IEquatable<HIMAGELIST>
{
    public readonly IntPtr Value;
    public HIMAGELIST(IntPtr value) => Value = value;
    public static HIMAGELIST Null => default;
    public static implicit operator IntPtr(HIMAGELIST value) => value.Value;
    public static explicit operator HIMAGELIST(IntPtr value) => new HIMAGELIST(value);
    public static bool operator ==(HIMAGELIST left, HIMAGELIST right) => left.Value == right.Value;
    public static bool operator !=(HIMAGELIST left, HIMAGELIST right) => !(left == right);
    public bool Equals(HIMAGELIST other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HIMAGELIST other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Layout must match the native struct passed to IImageList.Draw; cbSize is set to its byte size
/// first. The colour fields are COLORREF values (0x00BBGGRR), kept as uint like the IImageList
/// colour parameters.
/// </summary>
public struct IMAGELISTDRAWPARAMS
{
    public uint cbSize;
    public HIMAGELIST himl;
    public int i;
    public HDC hdcDst;
    public int x;
    public int y;
    public int cx;
    public int cy;
    public int xBitmap;
    public int yBitmap;
    public uint rgbBk;
    public uint rgbFg;
    public uint fStyle;
    public uint dwRop;
    public uint fState;
    public uint Frame;
    public uint crEffect;
}

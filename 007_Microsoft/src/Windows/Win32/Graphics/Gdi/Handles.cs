/*
 * Typed wrappers around native handle values. Each struct holds one IntPtr and compares by that
 * value alone. It converts to IntPtr implicitly but needs an explicit cast to come from one, so a
 * handle of one kind cannot silently stand in for another. Null is the zero default. None of the
 * structs frees anything; freeing depends on the native call that produced the value.
 */
using System;
using System.Diagnostics;

namespace Windows.Win32.Graphics.Gdi;

/// <summary>
/// Device context handle; one from GetDC goes back through ReleaseDC, one from CreateDC through
/// DeleteDC.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HDC : IEquatable<HDC>
{
    /// <summary>
    /// The raw handle; a default-constructed instance holds zero, the same as Null.
    /// </summary>
    public readonly IntPtr Value;
    public HDC(IntPtr value) => Value = value;
    public static HDC Null => default;
    /// <summary>
    /// Widening to IntPtr only drops the type, so it is implicit; going the other way needs a cast,
    /// which keeps an arbitrary pointer from being treated as an HDC.
    /// </summary>
    public static implicit operator IntPtr(HDC value) => value.Value;
    public static explicit operator HDC(IntPtr value) => new HDC(value);
    /// <summary>
    /// Compares the raw value only, so two copies of one handle are equal and any zero handle
    /// equals Null.
    /// </summary>
    public static bool operator ==(HDC left, HDC right) => left.Value == right.Value;
    public static bool operator !=(HDC left, HDC right) => !(left == right);
    public bool Equals(HDC other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HDC other && Equals(other);
    /// <summary>
    /// Hashes the same value that equality compares, so equal handles hash alike in dictionaries
    /// and sets.
    /// </summary>
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Display monitor handle; it is never freed.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HMONITOR : IEquatable<HMONITOR>
{
    /// <summary>
    /// Zero means no monitor, matching Null.
    /// </summary>
    public readonly IntPtr Value;
    public HMONITOR(IntPtr value) => Value = value;
    public static HMONITOR Null => default;
    public static implicit operator IntPtr(HMONITOR value) => value.Value;
    public static explicit operator HMONITOR(IntPtr value) => new HMONITOR(value);
    public static bool operator ==(HMONITOR left, HMONITOR right) => left.Value == right.Value;
    public static bool operator !=(HMONITOR left, HMONITOR right) => !(left == right);
    public bool Equals(HMONITOR other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HMONITOR other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Bitmap handle with the same value semantics as the other structs; the debugger shows just the
/// raw value.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HBITMAP : IEquatable<HBITMAP>
{
    public readonly IntPtr Value;
    public HBITMAP(IntPtr value) => Value = value;
    public static HBITMAP Null => default;
    public static implicit operator IntPtr(HBITMAP value) => value.Value;
    public static explicit operator HBITMAP(IntPtr value) => new HBITMAP(value);
    public static bool operator ==(HBITMAP left, HBITMAP right) => left.Value == right.Value;
    public static bool operator !=(HBITMAP left, HBITMAP right) => !(left == right);
    public bool Equals(HBITMAP other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HBITMAP other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Region handle; zero stands for "no region" where a call accepts it, as RedrawWindow does.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HRGN : IEquatable<HRGN>
{
    /// <summary>
    /// Zero is Null, the "no region" value.
    /// </summary>
    public readonly IntPtr Value;
    public HRGN(IntPtr value) => Value = value;
    public static HRGN Null => default;
    public static implicit operator IntPtr(HRGN value) => value.Value;
    public static explicit operator HRGN(IntPtr value) => new HRGN(value);
    public static bool operator ==(HRGN left, HRGN right) => left.Value == right.Value;
    public static bool operator !=(HRGN left, HRGN right) => !(left == right);
    public bool Equals(HRGN other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HRGN other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

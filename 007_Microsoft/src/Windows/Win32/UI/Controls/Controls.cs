/*
 * Declares the COM image list interface with the item flags and image info struct its methods
 * exchange. Callers pass indexes and GDI handles in and receive results through pointer
 * out-parameters. Draw, GetImageInfo and GetItemFlags fill structures the caller owns. Copy, Merge
 * and SetDragCursorImage take another list as a raw IUnknown object.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.UI.Controls;

public enum IMAGE_LIST_ITEM_FLAGS : uint
{
    ILIF_ALPHA = 1u,
    ILIF_LOWQUALITY = 2u,
}

/// <summary>
/// Binding goes through the interface IID and vtable slot order, so members must stay in native
/// order; reordering calls the wrong native method.
/// </summary>
[ComImport]
[Guid("46EB5926-582E-4017-9FDF-E8998DAA0950")]
[SupportedOSPlatform("windows6.0.6000")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IImageList
{
    /// <summary>
    /// The new index comes back through pi. Because the method returns void, a failing HRESULT is
    /// thrown as an exception.
    /// </summary>
    unsafe void Add(HBITMAP hbmImage, HBITMAP hbmMask, int* pi);

    unsafe void ReplaceIcon(int i, HICON hicon, int* pi);

    void SetOverlayImage(int iImage, int iOverlay);

    void Replace(int i, HBITMAP hbmImage, HBITMAP hbmMask);

    unsafe void AddMasked(HBITMAP hbmImage, uint crMask, int* pi);

    unsafe void Draw(IMAGELISTDRAWPARAMS* pimldp);

    void Remove(int i);

    unsafe void GetIcon(int i, uint flags, HICON* picon);

    unsafe void GetImageInfo(int i, IMAGEINFO* pImageInfo);

    void Copy(
        int iDst,
        [MarshalAs(UnmanagedType.IUnknown)] object punkSrc,
        int iSrc,
        uint uFlags
    );

    unsafe void Merge(
        int i1,
        [MarshalAs(UnmanagedType.IUnknown)] object punk2,
        int i2,
        int dx,
        int dy,
        Guid* riid,
        void** ppv
    );

    unsafe void Clone(Guid* riid, void** ppv);

    unsafe void GetImageRect(int i, RECT* prc);

    unsafe void GetIconSize(int* cx, int* cy);

    void SetIconSize(int cx, int cy);

    unsafe void GetImageCount(int* pi);

    void SetImageCount(uint uNewCount);

    unsafe void SetBkColor(uint clrBk, uint* pclr);

    unsafe void GetBkColor(uint* pclr);

    void BeginDrag(int iTrack, int dxHotspot, int dyHotspot);

    void EndDrag();

    void DragEnter(HWND hwndLock, int x, int y);

    void DragLeave(HWND hwndLock);

    void DragMove(int x, int y);

    void SetDragCursorImage(
        [MarshalAs(UnmanagedType.IUnknown)] object punk,
        int iDrag,
        int dxHotspot,
        int dyHotspot
    );

    void DragShowNolock(BOOL fShow);

    /// <summary>
    /// Both point outputs are optional and may be null; riid chooses which interface is written to
    /// ppv.
    /// </summary>
    unsafe void GetDragImage(
        [Optional] POINT* ppt,
        [Optional] POINT* pptHotspot,
        Guid* riid,
        void** ppv
    );

    unsafe void GetItemFlags(int i, IMAGE_LIST_ITEM_FLAGS* dwFlags);

    unsafe void GetOverlayImage(int iOverlay, int* piIndex);
}

public struct IMAGEINFO
{
    public HBITMAP hbmImage;

    public HBITMAP hbmMask;

    /// <summary>
    /// These fields keep rcImage at its native offset even though nothing reads them.
    /// </summary>
    public int Unused1;

    public int Unused2;

    public RECT rcImage;
}

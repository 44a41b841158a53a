/*
 * Declares the settings a remote-display context exposes: integer and boolean options in the rdp
 * settings region, two native window pointers, and the IElbelixSession that owns the context.
 * Every bool accessor is marshaled as a one-byte U1 value on both get and set, so implementers and
 * callers on either side of a native interop boundary agree on a single-byte layout. The indexer
 * and the window properties use pointer types, so any implementer or caller must compile with
 * unsafe code enabled.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    public interface IElbelixRemoteContext
    {
        /// <summary>
        /// IndexerName makes the compiled indexer property appear as InternalImpl instead of the
        /// default Item. It is read-only and maps one SizedBlock16AT pointer to another.
        /// </summary>
        [IndexerName("InternalImpl")]
        unsafe NativeTypes.SizedBlock16AT* this[NativeTypes.SizedBlock16AT* p0] { get; }

        #region rdp settings
        /// <summary>
        /// Integer settings need no MarshalAs because an int already has a fixed 32-bit layout.
        /// This contract sets no valid range on any of them.
        /// </summary>
        int RdpColorDepth { get; set; }
        int RdpAudioRedirectionMode { get; set; }
        int RdpKeyboardHookMode { get; set; }
        int RdpBitmapCacheSize { get; set; }
        int RdpBitmapVirtualCacheSize { get; set; }
        int RdpBitmapVirtualCache16BppSize { get; set; }
        int RdpBitmapVirtualCache24BppSize { get; set; }
        int RdpBitmapVirtualCache32BppSize { get; set; }
        /// <summary>
        /// The attribute is applied to both the getter's return and the setter's parameter, so a
        /// value written and read back crosses the boundary in the same one-byte form.
        /// </summary>
        bool RdpDisableWallpaper { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpDisableFullWindowDrag { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpDisableMenuAnimations { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpDisableTheming { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpEnableEnhancedGraphics { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpDisableCursorShadow { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectDrives { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpAudioRedirectionEnable { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectPrinters { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectPorts { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectSmartCards { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectClipboard { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpEnableCompression { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpShadowBitmap { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpCachePersistenceActive { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectPlugAndPlayDevices { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpFontSmoothing { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpDesktopComposition { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpEnableAutoReconnect { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpRedirectAudioCapture { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool RdpEnableCredSspSupport { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        #endregion
        /// <summary>
        /// RemoteWindow and TopWindow are raw pointers that can be both read and assigned, so code
        /// that touches them must run in an unsafe context.
        /// </summary>
        unsafe HWND__* RemoteWindow { get; set; }

        unsafe HWND__* TopWindow { get; set; }
        /// <summary>
        /// This is the only managed, non-pointer link from the context back to its session.
        /// </summary>
        IElbelixSession ElbelixSession { get; set; }
    }
}

/*
 * The IElbelixRemoteContext members that ElbelixRemoteContext leaves out: the session's RDP
 * settings and its display windows, each read and written through one native call on the remote
 * context.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixRemoteContext
    {
        /// <summary>
        /// Hands out this context's own native block (the argument is not used).
        /// </summary>
        public virtual unsafe NativeTypes.SizedBlock16AT* this[NativeTypes.SizedBlock16AT* p0]
        {
            get
            {
                // Unlike every property below, which passes mRemoteContext.op_MemberSelection() to
                // an Interop function, the indexer returns mRemoteContext.Get() directly, so the
                // caller receives the pointer itself rather than a value read through it.
                NativeTypes.SizedBlock16AT* result = mRemoteContext.Get();
                // GC.KeepAlive keeps this wrapper reachable until the native pointer has been
                // read, so the collector cannot treat the object as dead while its mRemoteContext
                // field is still in use; it has to come after the call, because placed before it
                // the object could be collected during the call.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Every int setting in this class follows one shape: the getter makes a fresh native call
        /// on each read and the setter forwards the value unchanged, and the class keeps no managed
        /// copy of either.
        /// </summary>
        public virtual unsafe int RdpColorDepth
        {
            get
            {
                // Nothing is cached here, so after RdpColorDepth = 16 this read returns whatever
                // RemoteContext_GetRdpColorDepth reports at that moment rather than a remembered
                // 16.
                int result = Interop.RemoteContext_GetRdpColorDepth(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The wrapper does no range or sign check, so any int, including 0 or a negative
                // number, reaches RemoteContext_SetRdpColorDepth exactly as given.
                Interop.RemoteContext_SetRdpColorDepth(mRemoteContext.op_MemberSelection(), value);
                // As in the getter, the KeepAlive follows the native call, so this object stays
                // reachable until the setter has returned.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The mode is typed as a plain int, not an enum, so the compiler limits it to nothing
        /// narrower than int and every value is forwarded as is.
        /// </summary>
        public virtual unsafe int RdpAudioRedirectionMode
        {
            get
            {
                // This mode is read through a call of its own, separate from the bool
                // RdpAudioRedirectionEnable further down, and neither accessor changes the other
                // on the managed side.
                int result = Interop.RemoteContext_GetRdpAudioRedirectionMode(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.RemoteContext_SetRdpAudioRedirectionMode(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Also a plain int mode with no managed validation; reading it after a set asks the native
        /// side again instead of echoing the assigned number.
        /// </summary>
        public virtual unsafe int RdpKeyboardHookMode
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpKeyboardHookMode(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The value is handed over without conversion; an assignment of 2, for example,
                // passes 2 to RemoteContext_SetRdpKeyboardHookMode.
                Interop.RemoteContext_SetRdpKeyboardHookMode(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The cache size is an int forwarded without clamping, so 0 or a negative count is not
        /// rejected here.
        /// </summary>
        public virtual unsafe int RdpBitmapCacheSize
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpBitmapCacheSize(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // No unit conversion happens on the way through; the number set is the number the
                // native setter receives.
                Interop.RemoteContext_SetRdpBitmapCacheSize(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This virtual cache size and the three per-depth sizes after it are four distinct native
        /// getter and setter pairs, each read or written on its own.
        /// </summary>
        public virtual unsafe int RdpBitmapVirtualCacheSize
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpBitmapVirtualCacheSize(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // Setting this general virtual cache size calls only
                // RemoteContext_SetRdpBitmapVirtualCacheSize; the 16, 24 and 32 bpp sizes are not
                // touched by this class.
                Interop.RemoteContext_SetRdpBitmapVirtualCacheSize(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The 16 bpp cache size has its own native pair, so changing it here leaves the 24 and 32
        /// bpp sizes as they were on the managed side.
        /// </summary>
        public virtual unsafe int RdpBitmapVirtualCache16BppSize
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpBitmapVirtualCache16BppSize(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // As with the other sizes, any int is passed unchanged, with no check against the
                // general virtual cache size.
                Interop.RemoteContext_SetRdpBitmapVirtualCache16BppSize(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is the 24 bpp counterpart of the property above; it is read and written through its
        /// own Interop functions.
        /// </summary>
        public virtual unsafe int RdpBitmapVirtualCache24BppSize
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpBitmapVirtualCache24BppSize(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.RemoteContext_SetRdpBitmapVirtualCache24BppSize(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is the 32 bpp counterpart; the three per-depth sizes are independent calls, so code
        /// that needs all three set must assign each one.
        /// </summary>
        public virtual unsafe int RdpBitmapVirtualCache32BppSize
        {
            get
            {
                int result = Interop.RemoteContext_GetRdpBitmapVirtualCache32BppSize(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.RemoteContext_SetRdpBitmapVirtualCache32BppSize(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// From here on every bool setting has the same two-way shape as the ints, plus a one-byte
        /// marshalling attribute on both accessors.
        /// </summary>
        public virtual unsafe bool RdpDisableWallpaper
        {
            // MarshalAs(UnmanagedType.U1) marks the returned bool as a single byte, where false is
            // 0, instead of the four-byte BOOL that is the default for bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The bool from the native getter is returned as is; there is no managed default
                // if the native side has never been set.
                bool result = Interop.RemoteContext_GetRdpDisableWallpaper(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            // The same one-byte marshalling is applied to the incoming value, so getter and setter
            // agree on the size of the bool.
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDisableWallpaper(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Like RdpDisableWallpaper, this is a single native read or write with a KeepAlive after
        /// it, and nothing is stored in this class.
        /// </summary>
        public virtual unsafe bool RdpDisableFullWindowDrag
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpDisableFullWindowDrag(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDisableFullWindowDrag(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Each Disable* flag in this class is a property of its own, so turning one on does not
        /// change the others here.
        /// </summary>
        public virtual unsafe bool RdpDisableMenuAnimations
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpDisableMenuAnimations(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDisableMenuAnimations(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// In this property, true is passed as true to the native setter; the Disable in the name
        /// is not inverted anywhere in this code.
        /// </summary>
        public virtual unsafe bool RdpDisableTheming
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpDisableTheming(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDisableTheming(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is an Enable flag, unlike its Disable neighbours; the class does not translate
        /// between the two styles, and each is forwarded literally.
        /// </summary>
        public virtual unsafe bool RdpEnableEnhancedGraphics
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpEnableEnhancedGraphics(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpEnableEnhancedGraphics(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Same pattern again; RdpDisableCursorShadow is read and written only through its own pair
        /// of Interop calls.
        /// </summary>
        public virtual unsafe bool RdpDisableCursorShadow
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpDisableCursorShadow(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDisableCursorShadow(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The redirect flags (drives, printers, ports, smart cards, clipboard, plug and play
        /// devices) are separate properties, so enabling several needs one assignment each.
        /// </summary>
        public virtual unsafe bool RdpRedirectDrives
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectDrives(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectDrives(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This flag and RdpAudioRedirectionMode above are independent native calls; setting this
        /// one to false does not reset the mode value here.
        /// </summary>
        public virtual unsafe bool RdpAudioRedirectionEnable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpAudioRedirectionEnable(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpAudioRedirectionEnable(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Printer redirection is forwarded as one byte through
        /// RemoteContext_SetRdpRedirectPrinters with no other side effect in this class.
        /// </summary>
        public virtual unsafe bool RdpRedirectPrinters
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectPrinters(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectPrinters(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Same one-call pattern; a read right after a write goes back to native code rather than
        /// to a managed field.
        /// </summary>
        public virtual unsafe bool RdpRedirectPorts
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectPorts(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectPorts(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Smart card redirection has its own getter and setter pair like the other redirect flags.
        /// </summary>
        public virtual unsafe bool RdpRedirectSmartCards
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectSmartCards(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectSmartCards(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Clipboard redirection is likewise a single native read or write followed by KeepAlive.
        /// </summary>
        public virtual unsafe bool RdpRedirectClipboard
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectClipboard(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectClipboard(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The compression flag is passed straight through; this class does not tie it to any cache
        /// size above.
        /// </summary>
        public virtual unsafe bool RdpEnableCompression
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpEnableCompression(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpEnableCompression(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// RdpShadowBitmap is a bool pair of its own, kept separate from the bitmap cache sizes,
        /// which are ints.
        /// </summary>
        public virtual unsafe bool RdpShadowBitmap
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpShadowBitmap(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpShadowBitmap(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Cache persistence is set only through this flag; the cache size properties do not call
        /// it and it does not call them.
        /// </summary>
        public virtual unsafe bool RdpCachePersistenceActive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpCachePersistenceActive(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpCachePersistenceActive(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is the last of the redirect flags, forwarded exactly like the others.
        /// </summary>
        public virtual unsafe bool RdpRedirectPlugAndPlayDevices
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectPlugAndPlayDevices(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectPlugAndPlayDevices(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Font smoothing follows the same single-call pattern with one-byte marshalling.
        /// </summary>
        public virtual unsafe bool RdpFontSmoothing
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpFontSmoothing(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpFontSmoothing(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Desktop composition is forwarded unchanged; no other property in this class reads or
        /// sets it.
        /// </summary>
        public virtual unsafe bool RdpDesktopComposition
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpDesktopComposition(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpDesktopComposition(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Auto-reconnect is stored only on the native side; this wrapper just forwards reads and
        /// writes.
        /// </summary>
        public virtual unsafe bool RdpEnableAutoReconnect
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpEnableAutoReconnect(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpEnableAutoReconnect(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Audio capture redirection is distinct from both audio redirection properties above; each
        /// has its own native pair.
        /// </summary>
        public virtual unsafe bool RdpRedirectAudioCapture
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpRedirectAudioCapture(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpRedirectAudioCapture(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// CredSSP support is forwarded as one byte like the other flags; assigning it triggers
        /// nothing else here.
        /// </summary>
        public virtual unsafe bool RdpEnableCredSspSupport
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.RemoteContext_GetRdpEnableCredSspSupport(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.RemoteContext_SetRdpEnableCredSspSupport(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Window handles cross as raw HWND__ pointers, so null or a stale handle passes in both
        /// directions with no check in this class.
        /// </summary>
        public virtual unsafe HWND__* RemoteWindow
        {
            get
            {
                HWND__* result = Interop.RemoteContext_GetRemoteWindow(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The handle is passed to RemoteContext_SetRemoteWindow as given; the class keeps
                // no reference of its own to the window.
                Interop.RemoteContext_SetRemoteWindow(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// TopWindow is a second handle separate from RemoteWindow; setting one does not change the
        /// other in this code.
        /// </summary>
        public virtual unsafe HWND__* TopWindow
        {
            get
            {
                HWND__* result = Interop.RemoteContext_GetTopWindow(mRemoteContext.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // As with RemoteWindow, the pointer is forwarded unchanged and KeepAlive holds
                // this object alive until the call returns.
                Interop.RemoteContext_SetTopWindow(mRemoteContext.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }
    }
}

/*
 * Exposes a native remote session to managed callers. NativeSessionHandle holds a pointer to the
 * native session block. Each ElbelixSession property and command reads the Session pointer from
 * that handle through op_MemberSelection, passes it to one Interop function, then calls
 * GC.KeepAlive(this) so the wrapper and its handle stay reachable until the native call returns.
 * Enum results are converted by direct casts, except the desktop layout, which uses explicit
 * switches in both directions. Event objects come from ElbelixEventT<T>.GetEvent on per-event
 * backing fields, and Dispose(true) releases the event callback before disposing the session
 * handle.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows;
using System.Runtime.CompilerServices;

namespace EvteTo.Elbelix.Client.SDK
{
    public sealed partial class NativeSessionHandle
        : IDisposable
    {
        /// <summary>
        /// Raw pointer to the native session block. The Session pointer is stored in the block's
        /// first pointer-sized field, which is where op_MemberSelection reads it.
        /// </summary>
        unsafe private NativeTypes.SizedBlock16AQ* mPtr;

        /// <summary>
        /// Managed and native teardown both end in Reset(null), so this handle makes no difference
        /// between them.
        /// </summary>
        unsafe private void DestroyManaged()
        {
            Reset(null);
        }

        unsafe private void DestroyNative()
        {
            Reset(null);
        }

        /// <summary>
        /// Dereferences twice: first mPtr gives the block, then the Session pointer stored at the
        /// start of that block is read. mPtr must be non-null, or the read faults.
        /// </summary>
        [SpecialName]
        unsafe public evteto.elbelix.client.@internal.Session* op_MemberSelection()
        {
            evteto.elbelix.client.@internal.Session* result = *(evteto.elbelix.client.@internal.Session**)mPtr;
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns the block pointer itself, without the KeepAlive used in op_MemberSelection, so
        /// the caller must keep the handle reachable while using the pointer.
        /// </summary>
        unsafe public NativeTypes.SizedBlock16AQ* Get()
        {
            return mPtr;
        }

        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The disposing flag does not change the outcome, because both branches call
            // Reset(null).
            if (disposing)
            {
                Reset(null);
            }
            else
            {
                Reset(null);
            }
        }

        public void Dispose()
        {
            // If Dispose(true) throws, SuppressFinalize is never reached.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class ElbelixSession
        : IElbelixSession, IDisposable
    {
        /// <summary>
        /// Cdecl signature for native event callbacks. It takes the session block, the event kind,
        /// a payload pointer with its size in bytes, and an opaque client data pointer, and it
        /// returns an int to the native caller.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public unsafe delegate int EventCallbackDelegate(NativeTypes.SizedBlock16AQ* session, HzEvent @event, void* arg, UInt64 argSize, void* clientData);

        /// <summary>
        /// Owns the native session and is disposed last in Dispose(true).
        /// </summary>
        readonly NativeSessionHandle mSession;
        /// <summary>
        /// Callback state that ReleaseEventCallback handles on both Dispose paths.
        /// </summary>
        SessionEventCallback mEventCallback;

        /// <summary>
        /// Backing fields for the lifecycle events. Each is passed by reference to GetEvent from
        /// its property getter, and the type argument is the payload type.
        /// </summary>
        ElbelixEventT<IElbelixSession> mConnecting;
        ElbelixEventT<IElbelixSession> mLoading;
        ElbelixEventT<IElbelixSession> mConnected;
        ElbelixEventT<bool> mVisibilityChanged;
        ElbelixEventT<string> mDisconnected;
        ElbelixEventT<IElbelixSession> mSwitchedTo;
        ElbelixEventT<IElbelixSession> mReconnecting;
        ElbelixEventT<IElbelixSession> mReconnected;

        /// <summary>
        /// File transfer progress is reported as an int, and errors are reported as a result value.
        /// </summary>
        ElbelixEventT<int> mFileDragDropProgress;
        ElbelixEventT<ElbelixFileDragDropResult> mFileDragDropError;
        ElbelixEventT<int> mFileCopyPasteProgress;
        ElbelixEventT<ElbelixFileCopyPasteResult> mFileCopyPasteError;

        ElbelixEventT<ElbelixFolderRedirectionMode> mFolderRedirectionReady;
        ElbelixEventT<IElbelixSession> mGeolocationRedirectionRequested;
        ElbelixEventT<ElbelixWebrtcSharingRequest> mWebrtcSharingPermRequested;

        ElbelixEventT<ElbelixHotKey> mHookedHotKeyPressed;

        ElbelixEventT<ElbelixAppSignInWindowRequest> mShowAppSignInWindow;

        ElbelixEventT<bool> mGrabStateChanged;

        ElbelixEventT<IElbelixNetworkQualityState> mNetworkQualityUpdated;

        ElbelixEventT<bool> mScreenCaptureFunctionReady;

        ElbelixEventT<bool> mNetworkQualitySettingEnableDisplayUpdate;

        ElbelixEventT<UInt32> mNetworkQualitySettingIntervalUpdate;

        /// <summary>
        /// Only the native callback is released here; the ElbelixEventT fields themselves are not
        /// cleared.
        /// </summary>
        private void ReleaseEvents()
        {
            ReleaseEventCallback();
        }

        public virtual unsafe string Name
        {
            get
            {
                // Each read calls the native getter again and builds a new string from the
                // returned native text through ManagedString.UTF8(), so nothing is cached.
                string result = new ManagedString(Interop.Session_GetName(mSession.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe string Id
        {
            get
            {
                // Uses the same conversion path as Name, reading from Session_GetId.
                string result = new ManagedString(Interop.Session_GetId(mSession.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe string OriginId
        {
            get
            {
                string result = new ManagedString(Interop.Session_GetOriginId(mSession.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsDesktop
        {
            // U1 marshals the return as a single byte, which matches a one-byte native bool rather
            // than the four-byte default.
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsDesktop(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsApplication
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsApplication(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixProtocol Protocol
        {
            get
            {
                HzProtocol result = Interop.Session_GetDesktopProtocol(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                // Direct cast by numeric value, so HzProtocol and ElbelixProtocol must keep
                // matching numbers. An unmatched native value comes through as an undeclared enum
                // value, without an exception.
                return (ElbelixProtocol)result;
            }
        }

        /// <summary>
        /// Mapped by explicit switches rather than casts, so the two enums do not need to share
        /// numbers.
        /// </summary>
        public virtual unsafe ElbelixDesktopLayout DesktopLayout
        {
            get
            {
                switch (Interop.Session_GetDesktopLayout(mSession.op_MemberSelection()))
                {
                    case HzDesktopLayout.HZ_DESKTOP_LAYOUT_FULLSCREEN:
                        return ElbelixDesktopLayout.Fullscreen;
                    case HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOW_LARGE:
                        return ElbelixDesktopLayout.WindowLarge;
                    case HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOW_SMALL:
                        return ElbelixDesktopLayout.WindowSmall;
                    case HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOWED:
                        return ElbelixDesktopLayout.Windowed;
                    default:
                        break;
                }
                // Any other native value, HZ_DESKTOP_LAYOUT_ALL_MONITORS included, reads as
                // MultiMonitor.
                return ElbelixDesktopLayout.MultiMonitor;
            }
            set
            {
                HzDesktopLayout newValue;
                switch (value)
                {
                    case ElbelixDesktopLayout.Fullscreen:
                        newValue = HzDesktopLayout.HZ_DESKTOP_LAYOUT_FULLSCREEN;
                        break;
                    case ElbelixDesktopLayout.WindowLarge:
                        newValue = HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOW_LARGE;
                        break;
                    case ElbelixDesktopLayout.WindowSmall:
                        newValue = HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOW_SMALL;
                        break;
                    case ElbelixDesktopLayout.Windowed:
                        newValue = HzDesktopLayout.HZ_DESKTOP_LAYOUT_WINDOWED;
                        break;
                    default:
                        // MultiMonitor and any out-of-range value become
                        // HZ_DESKTOP_LAYOUT_ALL_MONITORS. For example, setting MultiMonitor sends
                        // ALL_MONITORS; a later get then falls to the default branch and returns
                        // MultiMonitor, so the round trip holds.
                        newValue = HzDesktopLayout.HZ_DESKTOP_LAYOUT_ALL_MONITORS;
                        break;
                }
                Interop.Session_SetDesktopLayout(mSession.op_MemberSelection(), newValue);
                GC.KeepAlive(this);
            }
        }

        #region The Normal UI Properties
        /// <summary>
        /// Write-only: no getter is declared here, so the current state cannot be read back through
        /// this wrapper.
        /// </summary>
        public virtual unsafe bool IsFullscreen
        {
            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetFullScreen(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool IsMultimon
        {
            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetMultiMon(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }
        #endregion The Normal UI Properties

        public virtual unsafe bool HasRemotableContent
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_HasRemotableContent(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixUsbSessionState UsbSessionState
        {
             get
            {
                HzUsbSessionState result = Interop.Session_GetUsbState(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                // Cast like Protocol, so it relies on HzUsbSessionState and ElbelixUsbSessionState
                // sharing numeric values.
                return (ElbelixUsbSessionState)result;
            }
        }

        public virtual unsafe int LogoffAfterDisconnectMins
        {
            get
            {
                // Returns the native idle-disconnect timeout unchanged; no unit conversion happens
                // here.
                int result = Interop.Session_GetIdleDisconnectTimeout(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsForeverSession
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsForeverSession(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsMultiLaunchMode
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsMultiLaunchMode(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixStorageDriveSessionState StorageDriveSessionState
        {
            get
            {
                HzStorageDriveSessionState result = Interop.Session_GetStorageDriveState(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                // Same direct-cast rule as UsbSessionState, applied to the storage drive state.
                return (ElbelixStorageDriveSessionState)result;
            }
        }

        public virtual unsafe bool IsCollaboration
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsCollaborationMode(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsSyncToggleKeysSupported
        {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsSyncToggleKeysSupported(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns a support result enum rather than a bool, cast directly from the native result.
        /// </summary>
        public virtual unsafe ElbelixRelativeMouseSupport IsRelativeMouseSupported
        {
            get
            {
                HzRelativeMouseSupportResult result = Interop.Session_IsRelativeMouseSupported(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return (ElbelixRelativeMouseSupport)result;
            }
        }

        /// <summary>
        /// Unlike the write-only layout flags above, this one can be read back from the native
        /// session.
        /// </summary>
        public virtual unsafe bool RelativeMouseEnabled {
            [return : MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsRelativeMouseEnabled(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetRelativeMouseEnabled(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual ElbelixEventT<IElbelixNetworkQualityState> NetworkQualityUpdated
        {
            get
            {
                // The backing field is passed by reference, so GetEvent can store the event object
                // in it for later reads.
                ElbelixEventT<IElbelixNetworkQualityState> result = ElbelixEventT<IElbelixNetworkQualityState>.GetEvent(ref mNetworkQualityUpdated);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> Connecting
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mConnecting);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> Loading
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mLoading);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> Connected
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mConnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<bool> VisibilityChanged
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref mVisibilityChanged);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Its payload is a string rather than the session.
        /// </summary>
        public virtual ElbelixEventT<string> Disconnected
        {
            get
            {
                ElbelixEventT<string> result = ElbelixEventT<string>.GetEvent(ref mDisconnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> Reconnecting
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mReconnecting);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> Reconnected
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mReconnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<int> FileCopyPasteProgress
        {
            get
            {
                ElbelixEventT<int> result = ElbelixEventT<int>.GetEvent(ref mFileCopyPasteProgress);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixFileCopyPasteResult> FileCopyPasteError
        {
            get
            {
                ElbelixEventT<ElbelixFileCopyPasteResult> result = ElbelixEventT<ElbelixFileCopyPasteResult>.GetEvent(ref mFileCopyPasteError);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<int> FileDragDropProgress
        {
            get
            {
                ElbelixEventT<int> result = ElbelixEventT<int>.GetEvent(ref mFileDragDropProgress);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixFileDragDropResult> FileDragDropError
        {
            get
            {
                ElbelixEventT<ElbelixFileDragDropResult> result = ElbelixEventT<ElbelixFileDragDropResult>.GetEvent(ref mFileDragDropError);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixFolderRedirectionMode> FolderRedirectionReady
        {
            get
            {
                ElbelixEventT<ElbelixFolderRedirectionMode> result = ElbelixEventT<ElbelixFolderRedirectionMode>.GetEvent(ref mFolderRedirectionReady);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> GeolocationRedirectionRequested
        {
            get
            {
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mGeolocationRedirectionRequested);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixWebrtcSharingRequest> WebrtcSharingPermRequested
        {
            get
            {
                ElbelixEventT<ElbelixWebrtcSharingRequest> result = ElbelixEventT<ElbelixWebrtcSharingRequest>.GetEvent(ref mWebrtcSharingPermRequested);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixHotKey> HookedHotKeyPressed
        {
            get
            {
                ElbelixEventT<ElbelixHotKey> result = ElbelixEventT<ElbelixHotKey>.GetEvent(ref mHookedHotKeyPressed);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixAppSignInWindowRequest> ShowAppSignInWindow
        {
            get
            {
                ElbelixEventT<ElbelixAppSignInWindowRequest> result = ElbelixEventT<ElbelixAppSignInWindowRequest>.GetEvent(ref mShowAppSignInWindow);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<bool> GrabStateChanged
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref mGrabStateChanged);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<bool> ScreenCaptureFunctionReady
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref mScreenCaptureFunctionReady);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<bool> NetworkQualitySettingEnableDisplayUpdate
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref mNetworkQualitySettingEnableDisplayUpdate);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Its payload is an unsigned 32-bit interval value.
        /// </summary>
        public virtual ElbelixEventT<UInt32> NetworkQualitySettingIntervalUpdate
        {
            get
            {
                ElbelixEventT<UInt32> result = ElbelixEventT<UInt32>.GetEvent(ref mNetworkQualitySettingIntervalUpdate);
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe virtual void DisplayChanged()
        {
            // Forwards a display configuration change with no arguments, and the native call
            // returns nothing to check.
            Interop.Session_DisplayConfigurationChanged(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void WorkAreaChanged()
        {
            Interop.Session_WorkAreaChanged(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void StateChanged()
        {
            Interop.Session_StateChanged(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Logoff, Reset and Restart return nothing, so callers get no result from these calls.
        /// </summary>
        public unsafe virtual void Logoff()
        {
            Interop.Session_Logoff(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void Reset()
        {
            Interop.Session_Reset(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void Restart()
        {
            Interop.Session_Restart(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void SendCAD()
        {
            Interop.Session_SendCAD(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void RequestGrab(UInt32 delayMS)
        {
            // delayMS is passed through unchanged; no range check happens here.
            Interop.Session_RequestGrab(mSession.op_MemberSelection(), delayMS);
            GC.KeepAlive(this);
        }

        public unsafe virtual void RequestUngrab()
        {
            Interop.Session_RequestUngrab(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void CancelFileCopyPaste()
        {
            Interop.Session_CancelFileCopyPaste(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void CancelFileDragDrop()
        {
            Interop.Session_CancelFileDragDrop(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void SendScreenCapture()
        {
            Interop.Session_SendScreenCapture(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unlike the other setters, this one reports the native result back as a bool.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        public unsafe virtual bool SetGeolocationRedirectionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            bool result = Interop.Session_SetGeolocationRedirectionEnabled(mSession.op_MemberSelection(), enabled);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual void SetLocalIMEEnable([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            Interop.Session_EnableLocalIME(mSession.op_MemberSelection(), enabled);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetFitToViewer([MarshalAs(UnmanagedType.U1)] bool fitToViewer)
        {
            Interop.Session_SetFitToViewer(mSession.op_MemberSelection(), fitToViewer);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetAutoSyncToggleKeysMode(int syncMode)
        {
            // syncMode is passed through as a raw int with no validation.
            Interop.Session_SetAutoSyncToggleKeysMode(mSession.op_MemberSelection(), syncMode);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetSessionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            Interop.Session_SetSessionEnabled(mSession.op_MemberSelection(), enabled);
            GC.KeepAlive(this);
        }

        public unsafe virtual void RegisterHookedHotKey(UInt32 key, UInt32 modifier)
        {
            // key and modifier are passed through unchanged as 32-bit values.
            Interop.Session_RegisterHookedHotKey(mSession.op_MemberSelection(), key, modifier);
            GC.KeepAlive(this);
        }

        public unsafe virtual void RemoteResolutionChanged(int newWidth, int newHeight)
        {
            // Width and height go to the native session as given, with no check for zero or
            // negative values.
            Interop.Session_RemoteResolutionChanged(mSession.op_MemberSelection(), newWidth, newHeight);
            GC.KeepAlive(this);
        }
        public unsafe virtual void RemoteDpiScalingChanged(int newDpi)
        {
            Interop.Session_RemoteDpiScalingChanged(mSession.op_MemberSelection(), newDpi);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetActivated([MarshalAs(UnmanagedType.U1)] bool activated)
        {
            Interop.Session_SetActivated(mSession.op_MemberSelection(), activated);
            GC.KeepAlive(this);
        }

        public virtual IElbelixRemoteContext CreateRemoteContext()
        {
            // Builds a new ElbelixRemoteContext bound to this session on each call. Nothing is
            // cached, so each caller gets its own context.
            return new ElbelixRemoteContext(this);
        }

        //
        // from IDisposable
        //

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, the events are released first and then the session handle is
            // disposed.
            if (disposing)
            {
                // The finally block disposes mSession even when ReleaseEvents throws.
                try
                {
                    ReleaseEvents();
                }
                finally
                {
                    mSession.Dispose();
                }
            }
            else
            {
                // With disposing false, only the event callback is released, and mSession is left
                // untouched.
                ReleaseEventCallback();
            }
        }

        public void Dispose()
        {
            // If Dispose(true) throws, SuppressFinalize is not reached.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

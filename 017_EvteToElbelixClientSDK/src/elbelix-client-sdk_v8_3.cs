/*
 * Wraps one native remote session and forwards every property read and control action to a Module1
 * function. Each call passes the handle read from the first 4 bytes that mSession.Get() points to.
 * Native session events come in through OnEventCallback, which decodes the untyped argument buffer
 * for each event kind and raises the matching typed event on this object. The callback and
 * subscribers reach each event through the same property, which goes through
 * ElbelixEventT.GetEvent on a backing field. The native session is released only on the explicit
 * Dispose path. NativeHandle2 holds one raw native pointer, and its assign and dispose paths all
 * go through Reset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client;

namespace EvteTo.Elbelix.Client.SDK;

/// <summary>
/// Holds no session state of its own apart from mSession and the event fields, so every read goes
/// back to native code and reflects the live session rather than a cached value.
/// </summary>
public unsafe class ElbelixSession : IElbelixSession, IDisposable
{
    /// <summary>
    /// Has the same parameters as OnEventCallback, so that method fits this delegate; the Cdecl
    /// attribute makes the marshaller expose such a delegate as a cdecl native function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int EventCallbackDelegate(std.NativeSession* session, HzEvent @event, void* arg, uint argSize, void* clientData);

    /// <summary>
    /// Every member dereferences the pointer this returns as a 32-bit int and passes that value to
    /// Module1 as the session handle; it is disposed in Dispose(bool).
    /// </summary>
    private readonly RdpSession mSession;

    private SessionCallbackHolder mEventCallback;

    /// <summary>
    /// The event backing fields below are never read directly; each one is handed by reference to
    /// ElbelixEventT.GetEvent through its public property.
    /// </summary>
    private ElbelixEventT<IElbelixSession> mConnected;

    private ElbelixEventT<bool> mVisibilityChanged;

    private ElbelixEventT<string> mDisconnected;

    private ElbelixEventT<IElbelixSession> mSwitchedTo;

    private ElbelixEventT<IElbelixSession> mReconnecting;

    private ElbelixEventT<IElbelixSession> mReconnected;

    private ElbelixEventT<int> mFileDragDropProgress;

    private ElbelixEventT<ElbelixFileDragDropResult> mFileDragDropError;

    private ElbelixEventT<int> mFileCopyPasteProgress;

    private ElbelixEventT<ElbelixFileCopyPasteResult> mFileCopyPasteError;

    private ElbelixEventT<ElbelixFolderRedirectionMode> mFolderRedirectionReady;

    private ElbelixEventT<IElbelixSession> mGeolocationRedirectionRequested;

    private ElbelixEventT<ElbelixWebrtcSharingRequest> mWebrtcSharingPermRequested;

    private ElbelixEventT<ElbelixHotKey> mHookedHotKeyPressed;

    private ElbelixEventT<ElbelixAppSignInWindowRequest> mShowAppSignInWindow;

    public virtual string Name
    {
        get
        {
            ManagedString name = new ManagedString(Module1.GetSessionName(*(int*)mSession.Get()));
            return name.UTF8();
        }
    }

    public virtual string Id
    {
        get
        {
            ManagedString id = new ManagedString(Module1.GetSessionId(*(int*)mSession.Get()));
            return id.UTF8();
        }
    }

    public virtual string OriginId
    {
        get
        {
            ManagedString originId = new ManagedString(Module1.GetSessionOriginId(*(int*)mSession.Get()));
            return originId.UTF8();
        }
    }

    public virtual bool IsDesktop
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionDesktop(*(int*)mSession.Get());
        }
    }

    public virtual bool IsApplication
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionApplication(*(int*)mSession.Get());
        }
    }

    public virtual ElbelixProtocol Protocol
    {
        get
        {
            return (ElbelixProtocol)Module1.GetSessionProtocol(*(int*)mSession.Get());
        }
    }

    /// <summary>
    /// Only four native layouts are mapped explicitly; any other value the native side reports,
    /// including values added later, is returned as MultiMonitor.
    /// </summary>
    public virtual ElbelixDesktopLayout DesktopLayout
    {
        get
        {
            switch (Module1.GetSessionDesktopLayout(*(int*)mSession.Get()))
            {
                case HzDesktopLayout.HzDesktopLayout_Fullscreen:
                    return ElbelixDesktopLayout.Fullscreen;
                case HzDesktopLayout.HzDesktopLayout_WindowLarge:
                    return ElbelixDesktopLayout.WindowLarge;
                case HzDesktopLayout.HzDesktopLayout_WindowSmall:
                    return ElbelixDesktopLayout.WindowSmall;
                case HzDesktopLayout.HzDesktopLayout_Windowed:
                    return ElbelixDesktopLayout.Windowed;
                default:
                    return ElbelixDesktopLayout.MultiMonitor;
            }
        }
    }

    /// <summary>
    /// Write-only: the native call takes the new state, and there is no getter to read the current
    /// fullscreen state back.
    /// </summary>
    public virtual bool IsFullscreen
    {
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            Module1.SetSessionFullscreen(*(int*)mSession.Get(), value);
        }
    }

    /// <summary>
    /// Write-only, like IsFullscreen; multimonitor state is reported only indirectly through
    /// DesktopLayout.
    /// </summary>
    public virtual bool IsMultimon
    {
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            Module1.SetSessionMultimon(*(int*)mSession.Get(), value);
        }
    }

    /// <summary>
    /// Builds a new list on every read by walking a native begin/end pair of pointers, so changes
    /// made to the list never reach the session.
    /// </summary>
    public virtual unsafe IList<int> Monitors
    {
        get
        {
            List<int> list = new List<int>();
            // The monitor list sits 288 bytes past the address read from the session pointer;
            // within it, the begin pointer is at offset 0 and the end pointer at offset 4, which
            // assumes 32-bit pointers.
            std.MonitorList* ptr = (std.MonitorList*)(*(int*)mSession.Get() + 288);
            uint* begin = (uint*)*(int*)ptr;
            uint* end = (uint*)*(int*)((nint)ptr + 4);
            // Equal begin and end means an empty native list, and the empty List is returned. For
            // example, a 12-byte span from begin to end gives three 4-byte entries, added in
            // order.
            if (begin != end)
            {
                do
                {
                    // Each 4-byte element is read as a signed int, then begin is moved forward by
                    // 4 until it reaches end exactly.
                    list.Add(*(int*)begin);
                    begin = (uint*)((nint)begin + 4);
                }
                while (begin != end);
            }
            return list;
        }
    }

    public virtual bool HasRemotableContent
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.SessionHasRemotableContent(*(int*)mSession.Get());
        }
    }

    public virtual ElbelixRdpSettings RdpSettings
    {
        get
        {
            // Each read builds a new RdpSession from mSession and a new ElbelixRdpSettings around
            // it, so two reads do not return the same settings object.
            RdpSession session = new RdpSession(mSession);
            return new ElbelixRdpSettings(session);
        }
    }

    public virtual int LogoffAfterDisconnectMins
    {
        get
        {
            return Module1.GetSessionLogoffAfterDisconnectMins(*(int*)mSession.Get());
        }
    }

    public virtual bool IsForeverSession
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionForever(*(int*)mSession.Get());
        }
    }

    public virtual bool IsMultiLaunchMode
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionMultiLaunchMode(*(int*)mSession.Get());
        }
    }

    public virtual ElbelixUsbSessionState UsbSessionState
    {
        get
        {
            return (ElbelixUsbSessionState)Module1.GetSessionUsbState(*(int*)mSession.Get());
        }
    }

    public virtual bool IsShadow
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionShadow(*(int*)mSession.Get());
        }
    }

    public virtual bool IsSyncToggleKeysSupported
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.IsSessionSyncToggleKeysSupported(*(int*)mSession.Get());
        }
    }

    public virtual ElbelixRelativeMouseSupport IsRelativeMouseSupported
    {
        get
        {
            // Despite the Is prefix, this returns a support level cast from the native integer,
            // not a bool; RelativeMouseEnabled is the on/off switch.
            return (ElbelixRelativeMouseSupport)Module1.GetSessionRelativeMouseSupport(*(int*)mSession.Get());
        }
    }

    public virtual bool RelativeMouseEnabled
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.GetSessionRelativeMouseEnabled(*(int*)mSession.Get());
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            Module1.SetSessionRelativeMouseEnabled(*(int*)mSession.Get(), value);
        }
    }

    /// <summary>
    /// Each event property passes its field by reference, so the shared GetEvent helper decides
    /// what the field holds. OnEventCallback raises events through these properties, not the
    /// fields.
    /// </summary>
    public virtual ElbelixEventT<IElbelixSession> Connected
    {
        get
        {
            return ElbelixEventT<IElbelixSession>.GetEvent(ref mConnected);
        }
    }

    public virtual ElbelixEventT<bool> VisibilityChanged
    {
        get
        {
            return ElbelixEventT<bool>.GetEvent(ref mVisibilityChanged);
        }
    }

    public virtual ElbelixEventT<string> Disconnected
    {
        get
        {
            return ElbelixEventT<string>.GetEvent(ref mDisconnected);
        }
    }

    public virtual ElbelixEventT<IElbelixSession> SwitchedTo
    {
        get
        {
            return ElbelixEventT<IElbelixSession>.GetEvent(ref mSwitchedTo);
        }
    }

    public virtual ElbelixEventT<IElbelixSession> Reconnecting
    {
        get
        {
            return ElbelixEventT<IElbelixSession>.GetEvent(ref mReconnecting);
        }
    }

    public virtual ElbelixEventT<IElbelixSession> Reconnected
    {
        get
        {
            return ElbelixEventT<IElbelixSession>.GetEvent(ref mReconnected);
        }
    }

    public virtual ElbelixEventT<int> FileCopyPasteProgress
    {
        get
        {
            return ElbelixEventT<int>.GetEvent(ref mFileCopyPasteProgress);
        }
    }

    public virtual ElbelixEventT<ElbelixFileCopyPasteResult> FileCopyPasteError
    {
        get
        {
            return ElbelixEventT<ElbelixFileCopyPasteResult>.GetEvent(ref mFileCopyPasteError);
        }
    }

    public virtual ElbelixEventT<int> FileDragDropProgress
    {
        get
        {
            return ElbelixEventT<int>.GetEvent(ref mFileDragDropProgress);
        }
    }

    public virtual ElbelixEventT<ElbelixFileDragDropResult> FileDragDropError
    {
        get
        {
            return ElbelixEventT<ElbelixFileDragDropResult>.GetEvent(ref mFileDragDropError);
        }
    }

    public virtual ElbelixEventT<ElbelixFolderRedirectionMode> FolderRedirectionReady
    {
        get
        {
            return ElbelixEventT<ElbelixFolderRedirectionMode>.GetEvent(ref mFolderRedirectionReady);
        }
    }

    public virtual ElbelixEventT<IElbelixSession> GeolocationRedirectionRequested
    {
        get
        {
            return ElbelixEventT<IElbelixSession>.GetEvent(ref mGeolocationRedirectionRequested);
        }
    }

    public virtual ElbelixEventT<ElbelixWebrtcSharingRequest> WebrtcSharingPermRequested
    {
        get
        {
            return ElbelixEventT<ElbelixWebrtcSharingRequest>.GetEvent(ref mWebrtcSharingPermRequested);
        }
    }

    public virtual ElbelixEventT<ElbelixHotKey> HookedHotKeyPressed
    {
        get
        {
            return ElbelixEventT<ElbelixHotKey>.GetEvent(ref mHookedHotKeyPressed);
        }
    }

    public virtual ElbelixEventT<ElbelixAppSignInWindowRequest> ShowAppSignInWindow
    {
        get
        {
            return ElbelixEventT<ElbelixAppSignInWindowRequest>.GetEvent(ref mShowAppSignInWindow);
        }
    }

    /// <summary>
    /// Passes the parent window handle through as an HWND and returns whatever pointer value
    /// ConnectSession produces, wrapped in an IntPtr; width and height go to native code unchanged.
    /// </summary>
    public virtual IntPtr Connect(IntPtr parentWnd, int width, int height)
    {
        IntPtr result;
        int session = *(int*)mSession.Get();
        void* ptr = parentWnd.ToPointer();
        result = new IntPtr((void*)Module1.ConnectSession(session, (HWND__*)ptr, width, height));
        return result;
    }

    public virtual void Disconnect()
    {
        Module1.DisconnectSession(*(int*)mSession.Get());
    }

    public virtual void DisplayChanged()
    {
        Module1.SessionDisplayChanged(*(int*)mSession.Get());
    }

    public virtual void WorkAreaChanged()
    {
        Module1.SessionWorkAreaChanged(*(int*)mSession.Get());
    }

    public virtual void Logoff()
    {
        Module1.LogoffSession(*(int*)mSession.Get());
    }

    public virtual void Reset()
    {
        Module1.ResetSession(*(int*)mSession.Get());
    }

    public virtual void Restart()
    {
        Module1.RestartSession(*(int*)mSession.Get());
    }

    public virtual void SendCAD()
    {
        Module1.SendSessionCAD(*(int*)mSession.Get());
    }

    /// <summary>
    /// The delay is passed through unchanged in milliseconds, as the parameter name says.
    /// </summary>
    public virtual void RequestGrab(uint delayMS)
    {
        Module1.RequestSessionGrab(*(int*)mSession.Get(), delayMS);
    }

    public virtual void RequestUngrab()
    {
        Module1.RequestSessionUngrab(*(int*)mSession.Get());
    }

    public virtual void CancelFileCopyPaste()
    {
        Module1.CancelSessionFileCopyPaste(*(int*)mSession.Get());
    }

    public virtual void CancelFileDragDrop()
    {
        Module1.CancelSessionFileDragDrop(*(int*)mSession.Get());
    }

    public virtual void SetActivated([MarshalAs(UnmanagedType.U1)] bool activated)
    {
        Module1.SetSessionActivated(*(int*)mSession.Get(), activated);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool SetGeolocationRedirectionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        return Module1.SetSessionGeolocationRedirectionEnabled(*(int*)mSession.Get(), enabled);
    }

    public virtual void SetLocalIMEEnable([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        Module1.SetSessionLocalIMEEnable(*(int*)mSession.Get(), enabled);
    }

    public virtual void ShowRedirectVideoPlayer([MarshalAs(UnmanagedType.U1)] bool visible)
    {
        Module1.ShowSessionRedirectVideoPlayer(*(int*)mSession.Get(), visible);
    }

    public virtual void SetFitToViewer([MarshalAs(UnmanagedType.U1)] bool fitToViewer)
    {
        Module1.SetSessionFitToViewer(*(int*)mSession.Get(), fitToViewer);
    }

    public virtual void SetAutoSyncToggleKeysMode(int syncMode)
    {
        Module1.SetSessionAutoSyncToggleKeysMode(*(int*)mSession.Get(), syncMode);
    }

    /// <summary>
    /// Key and modifier are passed as raw values; the same pair comes back in HookedHotKeyPressed
    /// when the native side reports the hotkey.
    /// </summary>
    public virtual void RegisterHookedHotKey(uint key, uint modifier)
    {
        Module1.RegisterSessionHookedHotKey(*(int*)mSession.Get(), key, modifier);
    }

    public virtual void RemoteResolutionChanged(int newWidth, int newHeight)
    {
        Module1.SessionRemoteResolutionChanged(*(int*)mSession.Get(), newWidth, newHeight);
    }

    public virtual void RemoteDpiScalingChanged(int newDpi)
    {
        Module1.SessionRemoteDpiScalingChanged(*(int*)mSession.Get(), newDpi);
    }

    /// <summary>
    /// Gives internal callers a new RdpSession built from mSession through the ref parameter,
    /// overwriting whatever the caller's variable held.
    /// </summary>
    internal void Get(ref RdpSession ptr)
    {
        RdpSession session = new RdpSession(mSession);
        ptr = session;
    }

    /// <summary>
    /// Always returns 0, whichever event arrives; event kinds without a case are ignored. The
    /// meaning of args depends on the event, so each case casts it to its own layout before
    /// raising.
    /// </summary>
    private unsafe int OnEventCallback(std.NativeSession* session, HzEvent @event, void* args, uint argSize, void* clientData)
    {
        switch (@event)
        {
            case HzEvent.HzEvent_SessionConnected:
                Connected.Raise(this);
                break;
            case HzEvent.HzEvent_SessionVisibilityChanged:
                // The visibility argument is a single byte; any nonzero value is raised as true.
                VisibilityChanged.Raise(*(byte*)args != 0);
                break;
            case HzEvent.HzEvent_SessionSwitchedTo:
                SwitchedTo.Raise(this);
                break;
            case HzEvent.HzEvent_SessionReconnecting:
                Reconnecting.Raise(this);
                break;
            case HzEvent.HzEvent_SessionReconnected:
                Reconnected.Raise(this);
                break;
            case HzEvent.HzEvent_SessionDisconnected:
            {
                ElbelixEventT<string> disconnected = Disconnected;
                // The disconnect reason arrives as a null-terminated char string and is converted
                // to a managed string with UTF8 before being raised.
                ManagedString reason = new ManagedString((sbyte*)args);
                string reasonText = reason.UTF8();
                disconnected.Raise(reasonText);
                break;
            }
            case HzEvent.HzEvent_FileCopyPasteProgress:
                // The progress and error cases read args as one 32-bit int; the error and
                // redirection cases cast that int straight to the managed enum without checking
                // its range.
                FileCopyPasteProgress.Raise(*(int*)args);
                break;
            case HzEvent.HzEvent_FileCopyPasteError:
                FileCopyPasteError.Raise((ElbelixFileCopyPasteResult)(*(int*)args));
                break;
            case HzEvent.HzEvent_FileDragDropProgress:
                FileDragDropProgress.Raise(*(int*)args);
                break;
            case HzEvent.HzEvent_FileDragDropError:
                FileDragDropError.Raise((ElbelixFileDragDropResult)(*(int*)args));
                break;
            case HzEvent.HzEvent_FolderRedirectionReady:
                FolderRedirectionReady.Raise((ElbelixFolderRedirectionMode)(*(int*)args));
                break;
            case HzEvent.HzEvent_GeolocationRedirectionRequested:
                GeolocationRedirectionRequested.Raise(this);
                break;
            case HzEvent.HzEvent_WebrtcSharingPermRequested:
            {
                ElbelixEventT<ElbelixWebrtcSharingRequest> sharingRequested = WebrtcSharingPermRequested;
                // The request wrapper is built over the native request pointer itself, and the
                // event is raised with it while the callback is still running.
                ElbelixWebrtcSharingRequest request = new ElbelixWebrtcSharingRequest((HzWebrtcSharingRequest*)args);
                sharingRequested.Raise(request);
                break;
            }
            case HzEvent.HzEvent_HookedHotKeyPressed:
            {
                // Only this case checks args for null; if it is null, no hotkey event is raised.
                if (args != null)
                {
                    ElbelixHotKey hotKey = default(ElbelixHotKey);
                    // The native argument holds two 32-bit values: the key at offset 0 and the
                    // modifier at offset 4, matching the order of RegisterHookedHotKey.
                    hotKey.key = *(uint*)args;
                    hotKey.modifier = *(uint*)((nint)args + 4);
                    HookedHotKeyPressed.Raise(hotKey);
                }
                break;
            }
            case HzEvent.HzEvent_ShowAppSignInWindow:
            {
                ElbelixEventT<ElbelixAppSignInWindowRequest> showSignInWindow = ShowAppSignInWindow;
                // Like the WebRTC case, the request is built directly over the args pointer and
                // raised during the callback.
                ElbelixAppSignInWindowRequest request = new ElbelixAppSignInWindowRequest((HzAppSignInWindowRequest*)args);
                showSignInWindow.Raise(request);
                break;
            }
        }
        return 0;
    }

    public void Reserved()
    {
    }

    /// <summary>
    /// With disposing false nothing is released, so the native session is freed only through the
    /// public Dispose, and only once mSession.Dispose runs.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (!disposing)
        {
            return;
        }
        mSession.Dispose();
    }

    /// <summary>
    /// Suppresses finalization because Dispose(true) has already released mSession.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
public sealed unsafe partial class NativeHandle2 : IDisposable
{
    /// <summary>
    /// Starts as null and is changed only through Reset; every release path passes null, and
    /// op_Assign passes the new pointer.
    /// </summary>
    private unsafe std.NativeObject* mPtr;

    /// <summary>
    /// Both release helpers and Dispose(bool) call Reset(null), so disposal and finalization lead
    /// to the same cleanup, whatever the disposing flag is.
    /// </summary>
    private unsafe void ReleaseOnDispose()
    {
        Reset(null);
    }

    private unsafe void ReleaseOnFinalize()
    {
        Reset(null);
    }

    protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        Reset(null);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    public unsafe NativeHandle2()
    {
        mPtr = null;
    }

    /// <summary>
    /// Assignment replaces the held pointer through Reset and returns this, so assignments can be
    /// chained or used as expressions.
    /// </summary>
    [SpecialName]
    public unsafe NativeHandle2 op_Assign(std.NativeObject* ptr)
    {
        Reset(ptr);
        return this;
    }

    /// <summary>
    /// Reads the first 4 bytes of the held object as an address and returns it as a Server pointer;
    /// this needs mPtr to be non-null, because nothing here checks it.
    /// </summary>
    [SpecialName]
    public unsafe evteto.elbelix.client.@internal.Server* op_MemberSelection()
    {
        return (evteto.elbelix.client.@internal.Server*)*(int*)mPtr;
    }

    /// <summary>
    /// Returns the raw pointer without changing mPtr, so the handle still holds it and will still
    /// reset it when disposed.
    /// </summary>
    public unsafe std.NativeObject* Get()
    {
        return mPtr;
    }
}

/*
 * Stand-in for the native client library: the native types the SDK reaches through pointers and
 * handles. Written from the SDK's callers only (what 008 reads and writes); the real library is
 * not available here. Objects behind the pointers live in HostTable; a "block" (SizedBlock16*) is a
 * 16-byte allocation whose first field is the object pointer, as the SDK's op_MemberSelection reads it.
 */
global using evteto.elbelix.client;
global using Module1 = EvteTo.Elbelix.Client.SDK.Module1;
using System;
using System.Runtime.InteropServices;
using EvteTo.Elbelix.Client.SDK;

namespace NativeTypes
{
    // 16-byte blocks: field 0 = object pointer, field 1 = reserved. One type per kind of object.
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AA { public void* Object; } // ElbelixShortcuts
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AB { public void* Object; } // app associations
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AI { public void* Object; } // CdsUpdateMgr
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AN { public void* Object; } // launch item (entitlement)
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AO { public void* Object; } // RunningApplication
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AP { public void* Object; } // Server
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AQ { public void* Object; } // Session
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AR { public void* Object; } // StorageDrive
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AS { public void* Object; } // UsbDevice
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct SizedBlock16AT { public void* Object; } // RemoteContextWin

    /// <summary>Opaque native allocations released through Module1.atb / Module1.bai.</summary>
    public struct NativeMemoryBlock { }
    public struct NativeObject { }

    /// <summary>The client-update manager (opaque; state lives in HostTable).</summary>
    public struct CdsUpdateMgr { }

    /// <summary>RDP settings of a session, read and written field by field by ElbelixRdpSettings (gz).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RdpSettingsBlock
    {
        public int m_colorDepth, m_audioRedirectionMode, m_keyboardHookMode, m_bitmapCacheSize,
            m_bitmapVirtualCacheSize, m_bitmapVirtualCache16BppSize, m_bitmapVirtualCache24BppSize,
            m_bitmapVirtualCache32BppSize;
        public byte m_disableWallpaper, m_disableFullWindowDrag, m_disableMenuAnimations, m_disableTheming,
            m_enableEnhancedGraphics, m_disableCursorShadow, m_redirectDrives, m_audioRedirectionEnable,
            m_redirectPrinters, m_redirectPorts, m_redirectSmartCards, m_redirectClipboard, m_enableCompression,
            m_shadowBitmap, m_cachePersistenceActive, m_redirectPlugAndPlayDevices, m_fontSmoothing,
            m_desktopComposition, m_enableAutoReconnect, m_redirectAudioCapture, m_enableCredSspSupport;
    }
}

namespace evteto.elbelix.client
{
    // Native enums and event payloads; imported everywhere by the global using above, as the SDK's
    // files name them unqualified.
    /// <summary>Native event codes (server codes per the SDK's ElbelixServer.OnEventCallback switch, code = case + 1).</summary>
    public enum HzEvent
    {
        EventConnecting = 1, EventConnected = 2, EventHandoff = 3, EventConnectionFailed = 4,
        EventAuthenticationRequired = 5, EventAuthenticating = 6, EventAuthenticationFailed = 7,
        EventLoggedIn = 8, EventLoaded = 9, EventIconReady = 10, EventAllIconsReady = 11, EventLocked = 12,
        EventUnlocking = 13, EventUnlocked = 14, EventGetAuthStatusDone = 15, EventLaunching = 16,
        EventLaunchFailed = 17, EventLaunchDone = 18, EventPrelaunchFailed = 19, EventIdleTimeoutWarning = 20,
        EventIdleTimeout = 21, EventSessionCreated = 23, EventSessionConnected = 26,
        EventSessionTrueSSOUnlock = 32, EventSessionEnded = 33, EventBrokerSessionTimeoutWarning = 34,
        EventBrokerSessionTimeout = 35, EventShortcutsInstalled = 36, EventShortcutsUninstalled = 37,
        EventLoggingOut = 38, EventLogoutRequired = 39, EventLoggedOut = 40,
        EventAppAssociationRegistered = 46, EventAppAssociationUnregistered = 47, EventSmartCardRemoved = 48,
        EventLaunchSwitchProtocol = 51, EventLaunchRetry = 52, EventBrokerErrorConfiguration = 53,
        EventBrokerErrorKillSession = 54, EventBrokerErrorNotAuthenticated = 55, EventBrokerErrorNotEntitled = 56,
        EventBrokerErrorUnsupportedClientVersion = 57, EventBrokerWarningRestrictedClientVersion = 58,
        EventServerErrorNotInCompliance = 59, EventErrorWarning = 60, EventErrorGeneral = 61,
        EventErrorCodeMonitor = 62, EventErrorCertificateError = 66, EventTunnelGeneralError = 67,
        EventTunnelDisconnected = 68, EventTunnelNetworkInterrupted = 69, EventTunnelSocketError = 70,
        EventTunnelReconnectDisallowed = 72, EventPartnerAppLaunchRequest = 74,
        EventFileInstallInfoAllReady = 85, EventFileInstallDone = 86, EventFileInstallAllDone = 87,
        EventNetworkValidationFailed = 90,
        PartnerAppShutDownClient = 100,            // client event (ElbelixClient), arg = one byte bool
        // session events (ElbelixSession's callback); EventSessionConnected above also goes to the session
        EventSessionVisibilityChanged = 101, EventSessionReconnecting = 102, EventSessionReconnected = 103,
        EventSessionDisconnected = 104, EventFileCopyPasteProgress = 105, EventFileCopyPasteError = 106,
        EventFileDragDropProgress = 107, EventFileDragDropError = 108, EventFolderRedirectionReady = 109,
        EventGeolocationRedirectionRequested = 110, EventHookedHotKeyPressed = 111,
        // USB device events (ElbelixUsbDevice's callback)
        EventUsbDeviceConnected = 120, EventUsbDeviceDisconnected = 121,
    }

    public enum HzCdsEvent
    {
        CDS_EVENT_CONNECTED = 1, CDS_EVENT_ERROR, CDS_EVENT_NEW_VERSION_DETECTED, CDS_EVENT_NO_NEW_VERSION,
        CDS_EVENT_DOWNLOAD_PROGRESS, CDS_EVENT_VERIFY_PROGRESS, CDS_EVENT_EXTRACT_PROGRESS,
        CDS_EVENT_INSTALL_PROGRESS, CDS_EVENT_DOWNLOAD_COMPLETE, CDS_EVENT_DOWNLOAD_FAILED,
        CDS_EVENT_INSTALL_COMPLETE, CDS_EVENT_INSTALL_FAILED, CDS_EVENT_ACTION_ABORTED,
    }

    /// <summary>Cast straight to ElbelixLogLevel by the SDK.</summary>
    public enum HzLogLevel { Verb, Trace, Debug, Info, Warn, Error, Fatal }

    public enum HzDesktopLayout
    {
        HZ_DESKTOP_LAYOUT_ALL_MONITORS = 1, HZ_DESKTOP_LAYOUT_FULLSCREEN, HZ_DESKTOP_LAYOUT_WINDOW_LARGE,
        HZ_DESKTOP_LAYOUT_WINDOW_SMALL, HZ_DESKTOP_LAYOUT_WINDOWED,
    }

    // Cast straight to the SDK enums of the same meaning (ElbelixProtocol, ElbelixRelativeMouseSupport, ...).
    public enum HzProtocol { Unknown = 0, PCoIP = 1, Blast = 2, RDP = 4 }
    public enum HzRelativeMouseSupportResult { Unknown, Supported, Unsupported }
    public enum HzUsbSessionState { Initializing, Ready, NotAvailable, Disabled }
    public enum HzStorageDriveSessionState { Initializing, Ready, NotAvailable, Disabled }

    // Event payload structs (strings UTF-8, owned by the host for the duration of the callback).
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzSessionTrueSSOUnlock { public sbyte* SessionId; public sbyte* Message; }
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzBrokerSessionTimeoutWarning { public int SecondsRemaining; public sbyte* Message; }
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzSwitchProtocolInfo { public NativeTypes.SizedBlock16AN* Entitlement; public HzProtocol From; public HzProtocol To; public sbyte* Message; }
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzLaunchRetryInfo { public NativeTypes.SizedBlock16AN* Entitlement; public int RetryCount; public int RetryInterval; public sbyte* Message; }
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzLaunchRequest { public sbyte* ServerUrl; public sbyte* EntitlementId; public sbyte* Arguments; }
    /// <summary>Payload of HzCdsEvent CDS_EVENT_NEW_VERSION_DETECTED (read by ElbelixClientUpdater).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HzCdsNewVersion { public sbyte* ProductName; public sbyte* MarketVersion; public sbyte* BuildVersion; public sbyte* BuildNumber; public sbyte* WhatIsNew; public sbyte* LearnMoreLink; }
}

namespace evteto.elbelix.client.@internal
{
    // Opaque native objects; HostTable.Get(pointer) gives the HostObject behind each.
    public struct Client { }
    public struct Server { }
    public struct Session { }
    public struct LaunchItem { }
    public struct RunningApplication { }
    public struct UsbDevice { }
    public struct StorageDrive { }

    /// <summary>Payload of HzEvent 5 (AuthenticationRequired). Strings are UTF-8, owned by the host.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct AuthenticationInfo
    {
        public int AuthType;                  // ElbelixAuthType value
        public sbyte* Error;                  // null when none
        public byte IsReAuthentication;
        public byte HasPartnerAppCredential;
        public int ParamCount;                // parameters named as in ElbelixAuthParamNames ("@user", "@domain", ...)
        public sbyte** ParamNames;
        public sbyte** ParamValues;
    }

    /// <summary>Payload of HzEvent 66 (CertificateError).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CdkCertificateError
    {
        public int Code;                      // ElbelixCertificateErrorCode value
        public sbyte* Message;
        public sbyte* Certificate;            // PEM / base64, may be null
    }

    /// <summary>Payload of HzEvent 86 (FileInstallDone).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct _CdkInstallationInfo
    {
        public sbyte* Id;
        public sbyte* InstalledVersion;
        public byte UpToDate;
    }
}

namespace evteto.elbelix.client.@internal.win32
{
    public struct RemoteContextWin { }
}

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>Win32 window handle.</summary>
    public struct HWND__ { public int unused; }

    /// <summary>A window procedure handed to Win32 (RemoteHostWindow).</summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal unsafe delegate long NativeWndProc(HWND__* hwnd, uint message, ulong wParam, long lParam);
}

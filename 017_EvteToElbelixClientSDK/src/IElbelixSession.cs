using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK
{
    // Dispatchable interface of EvteTo Elbelix session.
    // It exposes the APIs which required by client app (C#/.NET) to interact with the EvteTo Elbelix session.
    // Please refer user manuals in every API description.
    public interface IElbelixSession
    {
        // Gets the display name of current Elbelix session.
        // Returns the display name of Desktop or Application
        string Name { get; }

        // Gets the unique id of Elbelix session.
        string Id { get; }

        // Gets the origin id of Elbelix session, which means which application is launched from.
        // For example, for chained application launch, desktop may bring up application as first level origin, then application can bring up application as second level origin.
        // For desktop launched application, the origin id is desktop.
        // For application launched application, the origin id is launching application.
        string OriginId { get; }

        // Gets the value of whether current session is a desktop session
        bool IsDesktop { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether current session is an application
        bool IsApplication { [return: MarshalAs(UnmanagedType.U1)] get; }
        
        // Gets the value of whether current session can reset
        // That means the desktop reset is available to user
        bool CanReset { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether current session can restart
        // That means the desktop restart is available to user
        bool CanRestart { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets current session protocol
        ElbelixProtocol Protocol { get; }
        
		    // Get the desktop layout of the current session 
        ElbelixDesktopLayout DesktopLayout { get; }

        // Gets the initial display size of current Elbelix session.
        // This may be different than the size specified in Connect(), as the Client may change the size based on application requirements or user settings.
        ElbelixSize InitialDisplaySize { get; }

        // Gets or sets whether current session displays in fullscreen.
        bool IsFullscreen { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        // Gets or sets whether multi-mon was enabled for current Elbelix session.
        bool IsMultimon { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        
        // Gets or sets the monitor final layout for current Elbelix session.
        // Please refer user manual of about 'Monitors'
        IList<int> Monitors { get; set; }

        // Gets or sets the value of whether remote display resolution in single monitor mode is locked.
        bool RemoteResolutionLocked { [param : MarshalAs(UnmanagedType.U1)] set; }

        // Gets the current resolution of remote display.
        ElbelixSize RemoteResolution { get; }

        // Gets or sets the value of local display dpi.
        // This is used to scale the remote display in single monitor mode when remote resolution is locked.
        int LocalDpi { get; set; }
        
        // Gets the value of whether there is application running in current Elbelix session.
        List<IElbelixRunningApplication> RunningApplications { get; }

        // Gets the value of whether there is no remote content.
        // It is true if there is no remote applications running and no remote desktop content.
        bool HasRemotableContent { [return: MarshalAs(UnmanagedType.U1)] get; }
        
        // Gets the value of whether application launched in prelaunch mode.
        bool InPrelaunchMode { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Sets whether or not to enable MMR (Multimedia Redirection) feature
        bool ClientEnableMMR { [param: MarshalAs(UnmanagedType.U1)] set; }

        // Gets the value of adjustable RDP settings in session
        ElbelixRdpSettings RdpSettings { get; }

        // Gets or sets the value of whether to auto connect to local attached USB devices on startup
        // Auto-connect on insert will be enabled if this is enabled
        // Please refer user manuals for more
        bool AutoConnectUsbOnStartup { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        // Gets or sets the value of whether or not to automatically connect to devices when they are attached
        // Auto-connect on startup will be enabled if this is enabled
        // Please refer user manuals for more
        bool AutoConnectUsbOnInsert { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        // Gets/Sets whether the display (i.e. screen, not window) scaling option is enabled
        // This option is removed from client 2006
        // Please refer user manual about display scaling
        bool AllowDisplayScaling { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        
        // Gets the premium number of minutes of remote application or desktop after disconnection
        // If the number of minutes is less than 0, it means forever.
        // If the number of minutes is 0, it means logoff immediately after disconnection.
        // If the number of minutes is greater than 0, it means logoff after how many minutes after disconnection
        // Please consult broker administrator for the server settings.
        // Please refer apis in IElbelixRunningApplication/IElbelixSession/IElbelixSessionMenu to get number of minutes by different conditions.
        int LogoffAfterDisconnectMins { get; }

        // Gets the value of whether the session will not be logged off after disconnection.
        // It's premium version only.
        // Please consult broker administrator for the server settings.
        bool IsForeverSession { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether the session is in RDSH application multi-lauch mode.
        // Please consult broker administrator for the server settings.
        bool IsMultiLaunchMode { [return: MarshalAs(UnmanagedType.U1)] get; }
        
        // Gets the usb session state, please refer the user manual about USB redirection.
        // This property will return usb session state for the initial value.
        // On the events callback in IElbelixSessionEvents OnSwitchedTo/OnConnected/OnReconnected, you can quey the new state by querying the property again.
        ElbelixUsbSessionState UsbSessionState { get; }

        // Gets the value of whether the session is desktop shadow session.
        bool IsShadow { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether synchronize toggle keys is supported for current session.
        bool IsSyncToggleKeysSupported { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether relative mouse is supported for current session.
        ElbelixRelativeMouseSupport IsRelativeMouseSupported { get; }

        // Gets or sets the value of whether relative mouse is supported and enabled for current session.
        bool RelativeMouseEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        // Elbelix session event: session connected.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the connected session instance.
        ElbelixEventT<IElbelixSession> Connected { get; }

        // Elbelix session event: session visibility changed.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the flag which shows whether the session is active.
        ElbelixEventT<bool> VisibilityChanged { get; }

        // Elbelix session event: session disconnected.
        // The callback parameter(s): the reason.
        ElbelixEventT<string> Disconnected { get; }

        // Elbelix session event: end user switched to another session.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the session instance which end user switched to.
        ElbelixEventT<IElbelixSession> SwitchedTo { get; }

        // Elbelix session event: session would be reconnecting.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the reconnecting session instance.
        ElbelixEventT<IElbelixSession> Reconnecting { get; }

        // Elbelix session event: session was reconnected successfully.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the reconnected session instance.
        ElbelixEventT<IElbelixSession> Reconnected { get; }

        // Elbelix session event: file copy and paste progress notification.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the percentage of progress.
        ElbelixEventT<int> FileCopyPasteProgress { get; }

        // Elbelix session event: file copy and paste error notification.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the error of copy and paste.
        ElbelixEventT<ElbelixFileCopyPasteResult> FileCopyPasteError { get; }

        // Elbelix session event: file drag-and-drop progress notification.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the percentage of progress.
        ElbelixEventT<int> FileDragDropProgress { get; }

        // Elbelix session event: file drag-and-drop error notification.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the error of drag and drop.
        ElbelixEventT<ElbelixFileDragDropResult> FileDragDropError { get; }

        // Elbelix session event: folder redirection notification.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter(s): the mode of redirection.
        ElbelixEventT<ElbelixFolderRedirectionMode> FolderRedirectionReady { get; }

        // Elbelix session event: session requesting to set up redirection for the device's geolocation information.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter: the session instance in which the request occurred.
        ElbelixEventT<IElbelixSession> GeolocationRedirectionRequested { get; }

        // Elbelix session event: session requesting to share a webcam with the agent.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter: the request.
        ElbelixEventT<ElbelixWebrtcSharingRequest> WebrtcSharingPermRequested { get; }

        // Elbelix session event: hooked hot-key was pressed.
        // See more detail at 'ElbelixEventTs.cs'
        // The callback parameter: the hotkeyinfo.
        ElbelixEventT<ElbelixHotKey> HookedHotKeyPressed { get; }
                
        // Elbelix session event: show authentication sign-in window for RDSH application.
        // See more detail at 'ElbelixEventTs.cs'
        ElbelixEventT<ElbelixAppSignInWindowRequest> ShowAppSignInWindow { get; }

        // Creates a connection to EvteTo Elbelix, which could be Desktop or Application.
        // The API will return immediately before session is established.
        // The return value is the window handle of the display window.
        // Should register callback of Elbelix session event: OnConnected to watch connection was established.
        IntPtr Connect(IntPtr parentWnd, int width, int height);

        // Disconnects the connection to EvteTo Elbelix, which is Desktop or Application.
        // Should register callback of Elbelix session event: OnDisconnected to watch it should be disconnected.
        void Disconnect();

        // Informs the current session the monitor display area was changed
        void DisplayChanged();

        // Informs the current session the monitor work area was changed
        void WorkAreaChanged();

        // Logoffs the Desktop
        void Logoff();

        // Resets the Desktop
        void Reset();

        // Restarts the Desktop
        void Restart();

        // Sends CTRL-ALT-DELETE sequence to current session
        void SendCAD();

        // Retries the geolocation permission grabbing
        // It makes no sense to call it without auto-grab-permission turned off
        void RequestGrab(uint delayMS);

        // Resets the geolocation permission, which makes session send new permission request to client next time.
        // It makes no sense to call it without auto-grab-permission turned off
        void RequestUngrab();

        // Adds a prefix which will be used as criteria to match in-client-session request's url.
        // Please refer to the demo for more detail.
        // From client 2006, this API is deprecated.
        void AddRedirectUrl(string url);
        
        // Applies folder redirection settings if cached settings have been modified and are awaiting application
        // Returns true if the settings were applied, false if they were not
        // Please refer user manual of folder redirection for more detail.
        [return: MarshalAs(UnmanagedType.U1)]
        bool ApplyFolderRedirectionSetting(ElbelixFolderRedirectionSetting setting);

        // Cancel file copy and paste operation.
        void CancelFileCopyPaste();

        // Cancel file drag and drop operation.
        void CancelFileDragDrop();
        
        // Informs the current session whether it should be activated immediately
        // The parameter specifies whether the current session should be activated immediately
        void SetActivated([MarshalAs(UnmanagedType.U1)] bool activated );

        // This action allows a session to enable or disable geolocation redirection at runtime.
        // returns true if the request to set was accepted, false if the device is in an error state, or if geolocation redirection is not enabled on the agent
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetGeolocationRedirectionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled);
        
        // Starts or stops local IME.
        void SetLocalIMEEnable([MarshalAs(UnmanagedType.U1)] bool enabled);

        // Responds to a sharing request with either permission or denial
        void SetWebrtcSharingPerm(ElbelixWebrtcSharingResult result);

        // Display player window's visibility
        // Player window will always be visible if redirection is showing state(even UI is invisible) and player also set window to be visible.
        void ShowRedirectVideoPlayer([MarshalAs(UnmanagedType.U1)] bool visible);

        // Whether to fit redirected video player window to viewer window's size.
        void SetFitToViewer([MarshalAs(UnmanagedType.U1)] bool fitToViewer);

        // Set the type of automatically synchronizing toggle keys from client side to agent side.
        // The parameter can be:
        //     0: Disable to automatically sync client side's, this is the default behavior.
        //     1: Sync automatically when a remote application or desktop is launched.
        //     2: Sync automatically when the Caps lock or Numlock is toggled.
        //     3: Sync automatically when Caps lock or Numlock is toggled by clicking mouse buttons.
        //     4: Sync automatically when window is active.
        void SetAutoSyncToggleKeysMode(int syncMode);

        // Register hooked hotkey with Win32 API: RegisterHotKey.
        // Use OnHookedHotKeyPressed to handle WM_HOTKEY message.
        void RegisterHookedHotKey(uint key, uint modifier);

        // Informs the current session the remote resolution was changed.
        // This API is deprecated, please use RemoteDpiScalingChanged().
        // Remote resolution changed due to any of the following user actions: 1. Disconnect & reconnect, 2. ELBELIX command: Reset or Restart, 3. Change machine layout in Broker settings.
        // newWidth for the new remote resolution across X axis, and newHeight for the new remote resolution across Y axis.
        // Parameters newWidth/newHeight are not used in this version and may be further enhanced in the future.
        void RemoteResolutionChanged(int newWidth, int newHeight);

        // Informs the current session the remote dpi scaling changed.
        // Remote dpi scaling changed due to any of the following user actions: 1. Disconnect & reconnect, 2. ELBELIX command: Reset or Restart, 3. Change machine layout in Broker settings.
        // newdpi stand for the new remote DPI scaling.
        void RemoteDpiScalingChanged(int newDpi);

        // Enum all available USB devices to redirect.
        // The collection returned by this API contains: 1. All local and connected remote USB devices in Windows redirection plugin, 2. All remote USB devices in EvteToTools redirection plugin.
        List<IElbelixUsbDevice> EnumerateUsbDevices();

        // Sets which USB devices (vendor id, product id) are auto-connected at startup.
        void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList);

        // Sets which USB devices (vendor id, product id) are auto-connected when plugged in.
        void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList);

        // Enum the client drives that can be redirected into the session.
        List<IElbelixStorageDrive> EnumerateStorageDrives();

        // Gets the state of storage drive redirection in the session.
        ElbelixStorageDriveSessionState StorageDriveSessionState { get; }

        // Gets the value of whether the session is a collaboration session.
        bool IsCollaboration { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the size of the view the session was connected with.
        ElbelixSize InitialViewSize { get; }

        // Gets the value of whether the session is activated (see SetActivated).
        bool IsActivated { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the value of whether screen capture is enabled in the session.
        bool ScreenCaptureEnabled { [return: MarshalAs(UnmanagedType.U1)] get; }

        // Gets the seconds the sign-in window of an RDSH application stays up (ShowAppSignInWindow).
        int AppSignInWindowTimeout { get; }

        /// <summary>
        /// Why the session was last disconnected, for example taken by another connection.
        /// </summary>
        ElbelixSessionDisconnectedReason DisconnectedReason { get; }

        // Enables or disables the session.
        void SetSessionEnabled([MarshalAs(UnmanagedType.U1)] bool enabled);

        // Enables or disables WebRTC redirection in the session.
        void SetEnableWebRTCRedirection([MarshalAs(UnmanagedType.U1)] bool enabled);

        // Sends a screen capture request to the session.
        void SendScreenCapture();

        // Creates the remote context (display settings and windows) of the session.
        IElbelixRemoteContext CreateRemoteContext();

        // Elbelix session event: session is connecting.
        ElbelixEventT<IElbelixSession> Connecting { get; }

        // Elbelix session event: session is loading.
        ElbelixEventT<IElbelixSession> Loading { get; }

        // Elbelix session event: the grab state changed; the parameter is whether it is grabbed.
        ElbelixEventT<bool> GrabStateChanged { get; }

        // Elbelix session event: the screen capture function is ready.
        ElbelixEventT<bool> ScreenCaptureFunctionReady { get; }

        // Elbelix session event: the network quality display is enabled or disabled.
        ElbelixEventT<bool> NetworkQualitySettingEnableDisplayUpdate { get; }

        // Elbelix session event: the network quality update interval changed.
        ElbelixEventT<uint> NetworkQualitySettingIntervalUpdate { get; }

        // Elbelix session event: the network quality changed.
        ElbelixEventT<IElbelixNetworkQualityState> NetworkQualityUpdated { get; }
    }
}

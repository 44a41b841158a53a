namespace EvteTo.Elbelix.Client.SDK
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interface for implementing a Elbelix Client.
    /// IElbelixClient should be used parallel with IElbelixLogger.
    /// IElbelixClient should be initialized after IElbelixLogger.
    /// IElbelixClient should be deinitializd before IElbelixLogger.
    /// 
    /// The list of the supporting configuration keys:
    ///   Boolean:  enableDamageOverlays
    ///   Boolean:  enableMoveDrivenHostDrag
    ///   Boolean:  enableTitlebarHostDrag
    ///   Boolean:  enableOptimizedWindowResize
    ///   Boolean:  enableNotificationAreaRedirection
    ///   Boolean:  enableAeroPeek
    ///   Boolean:  forceFloatingLanguageBarOff
    ///   Boolean:  ghiMessagesOverMKSControl
    ///   Boolean:  alwaysRespectTopMostWindowStyle
    ///   Boolean:  refreshDesktopIcons
    ///   Boolean:  allowConvertNormalWindowToMenu
    ///   Boolean:  allowBlast
    ///   Boolean:  allowMMR
    ///   Boolean:  enableHighQualityTaskbarIcons
    ///   String:   ipProtocolUsage
    ///   Boolean:  enableFIPSMode
    ///   Boolean:  beltaNoEnabled
    ///   Boolean:  forceUnityPaused
    ///   Boolean:  forceUnityOff
    ///   Number:   forceUnityTimeout
    ///   Boolean:  eventBasedScrollingEnabled
    ///   Boolean:  decoderH264UseOptimalSettings
    ///   Boolean:  decoderAllowProgressiveInMonitor
    ///   Boolean:  decoderAllowProgressiveOneMonitor
    ///   Boolean:  decoderDisableI2PScaling
    ///   Boolean:  decoderAllowI2PScalingPreChange
    ///   Boolean:  decoderAllowI2PScaling
    ///   Boolean:  decoderUseIOSurface
    ///   Boolean:  blastAllowProxy
    ///   Number:   decoderImageCacheSize
    ///   String:   enableWindowOptimizations
    ///   Boolean:  clientMediaProvider-enable
    ///   Boolean:  clientAppConnection-enable
    ///   Boolean:  clientAppConnection-allowSerializedLaunch
    ///   Boolean:  clientMouse-useAbsoluteMode
    ///   Boolean:  clientMouse-useAbsoluteModeWhenCaptured
    ///   Boolean:  clientMouse-disableAbsoluteModeWhenInactive
    ///   Boolean:  clientMouseWindows-disable
    ///   Boolean:  clientMouseMac-disable
    ///   Boolean:  clientMouseLinux-disable
    ///   Boolean:  clientBlastCodec-enable
    ///   Boolean:  clientBlastCodecH264-enable
    ///   Boolean:  clientBlastCodecHEVC-enable
    ///   Boolean:  clientBlastCodecAV1-enable
    ///   Boolean:  clientOpenGLGPUMemory-disable
    ///   Boolean:  clientOpenGLGPUMemoryTranslucent-disable
    ///   Boolean:  clientOpenGLGPUMemoryText2D-disable
    ///   Boolean:  clientOpenGLGPUMemoryTextRect-disable
    ///   Boolean:  clientOpenGLGPUMemoryTextCube-disable
    ///   Boolean:  clientOpenGLGPUMemoryText3D-disable
    ///   Boolean:  clientOpenGLGPUMemoryBufferObject-disable
    ///   Boolean:  clientOpenGLGPUMemoryIndexObject-disable
    ///   Boolean:  clientOpenGLGPUMemoryVertexObject-disable
    ///   Boolean:  clientOpenGLGPUMemoryPixelBuffer-disable
    ///   Boolean:  clientOpenGLGPUMemoryPresentable-disable
    ///   String:   clientOpenGLGPURenderPath
    ///   Boolean:  clientOpenGLGPUMemoryZeroCopy
    ///   Boolean:  clientCursor-renderLocally
    ///   Boolean:  clientRTAV-disable
    ///   Boolean:  clientScanCodePassthruSupported
    ///   Boolean:  clientMessageAsyncOperationsSupported
    ///   Boolean:  clientTLSCrypto-fipsModuleUsed
    ///   Boolean:  deviceInfoSkipMachineDNEnabled
    ///   Boolean:  codeDownloadSupported
    ///   Boolean:  codeDownloadV2Supported
    ///   Boolean:  complianceCheckSupported
    ///   Boolean:  codeMonitor
    ///   Boolean:  foldersSupported
    ///   String:   virtualChannelDLLs
    ///   Boolean:  noTSCAddins
    ///   Boolean:  noEvteToAddins
    ///   Number:   mouseMoveMaxLatencyMsec
    ///   Boolean:  allowSplitMKSWindow
    ///   Number:   vdpServiceCount
    ///   Boolean:  canDisableAVBuffering
    ///   Boolean:  clientSSL-enablePBCSAChallengeResponse
    ///   Boolean:  usbVirtualChannelEnabled
    ///   Boolean:  enableHomeSiteRedirection
    ///   Boolean:  loginScreenLongevityEnabled
    ///   Boolean:  configureWake-forceWakeOnConnectExempt
    ///   Boolean:  configureWake-allowOnConnect
    ///   Boolean:  configureWake-allowPartnerProtocol
    ///   Boolean:  configureWake-allowOnDisconnectLogoff
    ///   Boolean:  configureWake-allowRestore
    ///   Boolean:  useMultiThreadedNetworking
    ///   Boolean:  configureP2PClientLaunch-forceReverseSSO
    ///   Boolean:  configureK2P-disableMulticastPriority
    ///   Boolean:  configureP2PClientLaunch-streamControlConfig
    ///   Number:   configureP2PClientLaunch-turnBytesPerSecUpperLimit
    ///   Number:   configureP2PClientLaunch-turnBytesPerSecUpperLimitWhenStreaming
    ///   Number:   configureP2PClientLaunch-turnBytesPerSecUpperLimitWhenNotStreaming
    ///   Boolean:  configureP2PClientLaunch-forceReverseSSOforDNSFailure
    ///   Boolean:  configureP2PClientLaunch-turnIPv6RelayConnectionEnabled
    ///   Number:   configureP2PClientLaunch-allowCandidateAddressIPTypes
    /// </summary>
    public interface IElbelixClient
    {
        /// <summary>
        /// Initialize the elbelix client component with the specified language ID.
        /// Note: this sdk does not support specifying both country and language, like zh-Hans, because characters of -,.?*_ this kind are not allowed by ICU.
        /// <parameter name="localeLanguage">The language name, i.e., "ja", "en-US", etc. A null value could be supplied for English locale.</parameter>
        /// <returns>Return true on success, otherwise false.</returns>
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool Init(string localeLanguage);

        /// <summary>
        /// Exit the elbelix client component.
        /// </summary>
        void Exit();


        /// <summary>
        /// Creates a new Elbelix server.
        /// <parameter name="url">The server URL, i.e., https://server.example.com:443. Specify https:// only. The port number is optional.
        /// The URL must not contain query component and fragment componment.</parameter>
        /// </summary>
        /// <returns>Return null on failure, otherwise return a valid server instance</returns>
        IElbelixServer CreateElbelixServer(string url);

        /// <summary>
        /// Returns true if the Elbelix client can log in as the current user.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool CanLoginAsCurrentUser();

        /// <summary>
        /// Returns true if the Elbelix client can log in with Azure Active Directory.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)] bool CanAzureActiveDirectoryLogin();

        /// <summary>
        /// Get the current user's domain.
        /// </summary>
        /// <returns>Return the valid domain or an empty string.</returns>
        string Domain();

        /// <summary>
        /// Get the current user's host name.
        /// </summary>
        /// <returns>Return the valid host name or an empty string.</returns>
        string HostName();

        /// <summary>
        /// Retrieve the first possible IP address of the current user's machine in IPv4 or IPv6. If more than one address are available, this method attempts
        /// to select a preferred IPv4 address among the group of IPv4 addresses, which do not start with 169.254, 192.168, 10, 172.16, 172.17, -- 172.31.
        /// </summary>
        /// <returns>Return the valid IP or an empty string.</returns>
        string IpAddress();

        /// <summary>
        /// Get the current user's MAC address.
        /// </summary>
        /// <returns>Return the valid MAC address or an empty string.</returns>
        string MacAddress();

        /// <summary>
        /// Create a Elbelix RTAV device info instance.
        /// </summary>
        /// <returns>Return the valid ElbelixRtavDeviceInfo or null.</returns>
        IElbelixRtavDeviceInfo CreateElbelixRtavDeviceInfo(string id, string name);

        /// <summary>
        /// Create a Elbelix printer info instance.
        /// </summary>
        /// <returns>Return the valid ElbelixPrinterInfo or null.</returns>
        IElbelixPrinterInfo CreateElbelixPrinterInfo(string name, [MarshalAs(UnmanagedType.I1)] bool isDefault, [MarshalAs(UnmanagedType.I1)] bool isSelected);

        /// <summary>
        /// Create a Elbelix audio output device info.
        /// </summary>
        /// <returns>Return the valid ElbelixAudioOutDeviceInfo or null.</returns>
        IElbelixAudioOutDeviceInfo CreateElbelixAudioOutDeviceInfo(string guid, string description);

        /// <summary>
        /// Retrieves the launch source for the core client.
        /// This function will always return false for sdk.
        /// </summary>
        bool LaunchedByPartnerAPI { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// The maximum number of X times the client can attempt to create a dump
        /// file. Registry key "Max Dump Count" (REG_DWORD) operating in range of [1, 100] with xDefaultDumpCount = 1.
        /// </summary>
        uint GlobalMaxDumpCount { set; }


        /// <summary>
        /// The type of dump file to be created, minimum, media, full.
        /// </summary>
        string GlobalDumpType { set; }

        /// <summary>
        /// ElbelixCertificateMode to use when validating Elbelix Server certificates.
        /// </summary>
        ElbelixCertificateMode CertificateMode { get; set; }

        /// <summary>
        /// Indicates if damage overlays should be drawn. This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool EnableDamageOverlays { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the host window should be dragged with mouse wheel press event. This is a configuration key.
        /// </summary>
        bool EnableMoveDrivenHostDrag { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the host window should be dragged with titlebar dragging event. This is a configuration key.
        /// </summary>
        bool EnableTitlebarHostDrag { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Avoids resizing the desktop window when the user switches to a remote system of the same monitor resolution as the previous remote system in full screen mode.
        /// This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool EnableOptimizedWindowResize { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the remote system's notification area should be merged with the client system's notification area. This is a configuration key.
        /// </summary>
        bool EnableNotificationAreaRedirection { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if desktop window should overlay when aero peek is performed.
        /// </summary>
        bool EnableAeroPeek { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the local floating language bar should be forcibly turned off.
        /// </summary>
        bool ForceFloatingLanguageBarOff { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the GHI APP sends messages over MKSControl. This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool GHIMessagesOverMKSControl { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the normal UI window should always have the same Z-position as a toplevel window. This is HIDDEN/BETA configuration key.
        /// </summary>
        bool AlwaysRespectTopMostWindowStyle { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }
        /// <summary>
        /// Indicates if desktop icon cache should be refreshed. This is HIDDEN/BETA configuration key.
        /// </summary>
        bool RefreshDesktopIcons { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if convert to menu will be allowed or not. This is HIDDEN/BETA configuration key.
        /// </summary>
        bool AllowConvertNormalWindowToMenu { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if high quality taskbar icons must be used. This is HIDDEN/BETA configuration key.
        /// </summary>
        bool EnableHighQualityTaskbarIcons { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// The setting of the internet protocol will be used. Can be either 'IPv4', 'IPv6' or 'BOTH'.
        /// </summary>
        string IpProtocolUsage { get; set; }

        /// <summary>
        /// Indicates if use of 3rd party non-FIPS validated cryptographic code by the Elbelix Client must be disallowed.
        /// </summary>
        bool EnableFIPSMode { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// The current beltano application process protection service status.
        /// </summary>
        ElbelixBeltanoServiceStatus BeltanoServiceStatus { get; }

        /// <summary>
        /// Indicates if beltano application process protection functionality is enabled
        /// </summary>
        bool BeltanoServiceEnabled { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        ///  Indicates if the host application process has been protected by beltano service.
        /// </summary>
        bool BeltanoMyselfProtected { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        ///  Indicates if the beltano application process protection functionality is supported or not.
        /// </summary>
        bool BeltanoSupported { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Indicates if Unity mode is forcibly paused, so that the user can't enter this mode (for KIOSK environment).
        /// </summary>
        bool ForceUnityPaused { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; } 

        /// <summary>
        /// Indicates if Unity mode is prohibited by the Elbelix Client as long as the specified timeout has not expired.
        /// The user will be unable to launch applications in Unity mode.
        /// </summary>
        bool ForceUnityOff { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates the timeout in seconds to reset forceUnityOff to false, to a minimum of 30 seconds.
        /// When set to 0, Unity mode will be always prohibited as long as forceUnityOff option is true and Unity button is disabled.
        /// </summary>
        uint ForceUnityTimeout { get; set; }

        /// <summary>
        /// If this option is enabled then Elbelix Client controls scrolling locally and strives to scroll smoothly,
        /// but the off-screen part of the desktop is not drawn until scrolling ends.
        /// </summary>
        bool EventBasedScrollingEnabled { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates whether the Virtual Keyboard icon will be displayed in the login window and global toolbar for the current user or not.
        /// </summary>
        bool EnableSoftKeypad { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if you want to allow BlastCodec hardware decoding. This is BETA configuration key.
        /// </summary>
        bool AllowClientBlastCodec { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if you want to allow H.264 hardware decoding.
        /// </summary>
        bool AllowClientH264 { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if H.264 hardware decoding should be allowed when the client system is the source of the YUV444 images. This setting does not affect YUV444->YUV444
        /// transmission paths as they are not used. This is a BETA configuration key.
        /// </summary>
        bool AllowClientH264YUV444 { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if you want to allow HEVC (H.265) hardware decoding.
        /// </summary>
        bool AllowClientHEVC { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if client hardware supports HEVC (H.265) playback.
        /// </summary>
        bool HardwareSupportsHEVC { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Indicates if HEVC (H.265) hardware decoding should be allowed when the client system is the source of the YUV444 images. This setting does not affect YUV444->YUV444
        /// transmission paths as they are not used. This is a BETA configuration key.
        /// </summary>
        bool AllowClientHEVCYUV444 { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if client hardware supports HEVC (H.265) YUV444 playback.
        /// </summary>
        bool HardwareSupportsHEVCYUV444 { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Indicates if HEVC (H.265) hardware decoding for HDR content should be allowed when the client system is the source of the YUV420 10bit images.
        /// This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool AllowClientHDR { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if client hardware supports HEVC YUV420 10BIT HDR playback.
        /// </summary>
        bool HardwareSupportsHEVCHDR { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Indicates if you want to allow AV1 hardware decoding. This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool AllowClientAV1 { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if client hardware supports AV1 playback. If this option is enabled, AV1 codec can be used when the client sends its renderer capabilities to the agent.
        /// If it is disabled, AV1 will not be used. This is a HIDDEN/BETA configuration key.
        /// </summary>
        bool HardwareSupportsAV1 { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Indicates if the windows desktop should be optimized when using a client to access a remote system.
        /// Always set to TSC.
        /// </summary>
        string EnableWindowOptimizations { get; set; }

        /// <summary>
        /// It determines when to query the client's renderer capabilities and send them to the agent.
        /// After a successful reporting to agent, the client will not send renderer capabilities again
        /// to agent during the same connection. If you want to force a reporting after the connection
        /// is open, you can change this option to desired value, then the client will make a reporting
        /// after it's saved.
        /// 
        /// The available modes are:
        /// ASYNC – probes capabilities in a thread started at library initialization time.
        /// SYNC – probes capabilities before a Elbelix Client system's remote desktop connection
        /// is established.
        /// ON_DEMAND – probes capabilities as late as the agent requests.
        /// </summary>
        string DecodeCapsProbingMode { get; set; }

        /// <summary>
        /// The decoder image cache size (in MB) increase. The default value is 0MB.
        /// </summary>
        uint DecoderImageCacheSize { get; set; }

        /// <summary>
        /// Enable to use a proxy to connect Blast Extreme.
        /// </summary>
        bool BlastAllowProxy { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Specify which server's addresses to which the client will give your credentials.
        /// It some servers are specified, only the addresses of these servers are trusted.
        /// This is a HIDDEN / BETA configuration key intended for captive portal support.
        /// </summary>
        string[] ServersTrustedForCreds { get; set; }

        /// <summary>
        /// Get/Set the preferred desktop icon.
        /// </summary>
        string DesktopIcon { get; set; }

        /// <summary>
        /// Get/Set the preferred icon associated with the Windows 365 .cpc shortcut.
        /// </summary>
        string Windows365DesktopIcon { get; set; }

        /// <summary>
        /// Get/Set the preferred icon for the desktop shortcut associated with an application.
        /// </summary>
        string ApplicationIcon { get; set; }

        /// <summary>
        /// Specify the host window handle of ElbelixClient.
        /// </summary>
        System.IntPtr HostWindowHandle { set; }

        /// <summary>
        /// The marketing version. e.g. [8.0.0-4420982]
        /// </summary>
        /// <value>String value The marketing version. See eg.</value>
        string MarketVersion { get; }

        /// <summary>
        /// The version of the client in the format of x.x.x. Like "8.0.0"
        /// </summary>
        string ProductVersion { get; }

        /// <summary>
        /// The combination of the product version and the build number in the format of x.x.x-xxxxxxx. Like "8.0.0-4500000"
        /// </summary>
        /// <value>The combination of the product verison and the build number.</value>

        string BuildNumber { get; }

        /// <summary>
        /// The copyright years of the client.
        /// </summary>
        /// <value>A sequence of characters representing year ranges. Example: 2003-2006, 2008-2009, 2012</value>
        string CopyrightYears { get; }

        /// <summary>
        /// Specifies a comma-separated list of ciphers that the client is allowed to negotiate during SSL handshake.
        /// This does not affect ciphers used for TLS v1.3.
        /// </summary>
        string CipherString { get; set; }

        /// <summary>
        /// Specifies a list of ciphers in a colon-separated list that the client is allowed to negotiate for TLS v1.3.
        /// </summary>
        string CipherSuites { get; set; }

        /// <summary>
        /// Configures the signature algorithms that can be used for authentication during an SSL/TLS handshake.
        /// </summary>
        string SSLSignatureAlgorithms { get; set; }

        /// <summary>
        /// Indicates which elliptic curves can be used for Diffie-Hellman key agreement and thereby tells the server which curves it can use during an SSL/TLS handshake
        /// </summary>
        string SSLSupportedGroups { get; set; }

        /// <summary>
        /// Indicates if no certificate revocation check should be made.
        /// </summary>
        bool DisableOnlineRevocationCheck { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if all certificate revocation check failures should be treated as unrevoked certificates.
        /// </summary>
        bool StrictCertRevocationCheck { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// ElbelixProtocolCertificateMode to use when validating certificates for tunneled protocol connections.
        /// </summary>
        ElbelixProtocolCertificateMode ProtocolCertificateMode { get; set; }

        /// <summary>
        /// Indicates if TLS v1.1 is allowed. This mainly affects SSL connections from Elbelix Client to Elbelix Server. All non-server end points must have this setting turned off.
        /// </summary>
        bool TLSv1_1Disabled { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if TLS v1.2 is allowed. This mainly affects SSL Client to Elbelix Server. All non-server end points must have this setting turned on.
        /// </summary>
        bool TLSv1_2Disabled { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if TLS v1.3 is allowed. This mainly affects SSL Client to Elbelix Server. All non-server end points must have this setting turned on.
        /// </summary>
        bool TLSv1_3Disabled { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the client printer redirection feature is enabled. It will be the same
        /// as client.allow-printer-redirection configuration key, if no PrinterRedirOption
        /// is given.
        /// </summary>
        bool PrinterRedirEnabled { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// A list of client printer name. The list include all possible printers, regardless
        /// which are allowed or denied by the client.deny-printer-redirection and
        /// client.allow-printer config key.
        /// </summary>
        List<IElbelixPrinterInfo> PrinterList { get; set; }

        /// <summary>
        /// The option for how to select preferred printers in PrinterList.
        /// </summary>
        ElbelixPrinterRedirOption PrinterRedirOption { get; set; }

        /// <summary>
        /// The RTAV protocol version supported by the SDK.
        /// </summary>
        uint RtavVersion { get; }

        /// <summary>
        /// Returns 'true' if the RTAV virtual channel is enabled. Audio input, audio output and video require this.
        /// </summary>
        bool RtavEnabled { [return: MarshalAs(UnmanagedType.I1)] get; }

        /// <summary>
        /// Returns a the list of Webcam devices detected on the client system.
        /// </summary>
        List<IElbelixRtavDeviceInfo> RtavWebcamList { get; }

        /// <summary>
        /// Set, or returns the preferred Webcam instance to use for the RTAV virtual channel.
        /// When setting: if the instance provided is found in RtavWebcamList, the instance will be used.
        /// When getting: If the preferred webcam instance is not available, or the webcam entry in rtav.ini
        /// is set, or if 'None', this property will return null.
        /// </summary>
        IElbelixRtavDeviceInfo RtavPreferredWebcam { get; set; }

        /// <summary>
        /// Returns a the list of Microphone devices detected on the client system.
        /// </summary>
        List<IElbelixRtavDeviceInfo> RtavMicrophoneList { get; }

        /// <summary>
        /// Set the preferred audio microphone to use.
        /// When setting: if the instance provided is found in RtavMicrophoneList, the instance will be used.
        /// When getting: if the microphone entry in rtav.ini is set, this property will return null.
        /// </summary>
        IElbelixRtavDeviceInfo RtavPreferredMicrophone { get; set; }

        /// <summary>
        /// The option for setting the microphone
        /// </summary>
        ElbelixMicrophoneDeviceOption RtavMicrophoneOption { get; set; }

        /// <summary>
        /// Returns a the list of audio out device (a.k.a. audio play device) detected on the client system.
        /// </summary>
        List<IElbelixAudioOutDeviceInfo> AudioOutDeviceList { get; }

        /// <summary>
        /// Set the preferred audio output device to use.
        /// When setting: if the instance provided is found in AudioOutDeviceList, the instance will be used.
        /// When getting: if the audio output entry in rtav.ini is set, this property will return null.
        /// </summary>
        List<IElbelixAudioOutDeviceInfo> AudioOutPreferredDeviceList { get; set; }

        /// <summary>
        /// The option for how to select audio output device.
        /// </summary>
        ElbelixAudioOutDeviceSelectOption AudioOutDeviceSelectOption { get; set; }

        /// <summary>
        /// The ConnectionServer discovery mode to be used for reconnection. Default is DEFAULT.
        ///     - When DEFAULT: behavior same as prior to introduction of reconnect-mode parameter.
        ///     - When FAST_ONLY: this mode always uses ConnectionServer Fast Tunnel connection.
        ///                       Client will NOT fallback to UDP if TCP connection fails.
        ///     - When SLOW_ONLY: this mode always uses ConnectionServer UDP connection.
        ///                       Client will NOT fallback to TCP after max retry on UDP.
        /// </summary>
        string BENITServerConnectionMode { get; set; }

        /// <summary>
        /// Total number of attempts on the first ConnectionServer TCP connection. Operates in range of [1, 3].
        /// Default value is 1 if there is no valid entry for BENITServerTcpConnectCount config (REG_DWORD) .
        /// </summary>
        uint BENITServerTcpConnectCount { get; set; }

        /// <summary>
        /// Total number of times a session management packet will be sent on the first ConnectionServer UDP socket associated with
        /// the BENIT V1 protocol. Operates in range[5, 30]. 
        /// Default value is 5 if there is no valid entry for BENITServerUdpSendCount config (REG_DWORD).
        /// </summary>
        uint BENITServerUdpSendCount { get; set; }

        /// <summary>
        /// Specify the list of addresses that bypass the tunnel proxy.
        /// </summary>
        string TunnelProxyBypassList { set; }

        /// <summary>
        /// Indicates whether data sharing is allowed. Default is enabled.
        /// Does not apply to domain administrators.
        /// </summary>
        bool AllowDataSharing { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if the SDK Client sends the Machine DN in the DeviceInfo packet.
        /// </summary>
        bool ClientInfoSkipMachineDNEnabled { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if code download is supported.
        /// </summary>
        bool CodeDownloadSupported { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if code download v2 is supported.
        /// </summary>
        bool CodeDownloadV2Supported { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Control if the Server continually monitors the client and server software.
        /// If this option is enabled then the virtual channel is continually validated.
        /// </summary>
        bool CodeMonitor { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Enables and disables the code used to validate the client software and client launcher.
        /// </summary>
        bool ComplianceCheckSupported { [param: MarshalAs(UnmanagedType.I1)] set; }


        /// <summary>
        /// Indicates if folder are supported.
        /// </summary>
        bool FoldersSupported { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// The virtual channel load-on-demand DLL module list. \n-delimited. (i.e., "dll_1\ndll_2\ndll_3\n... \ndll_n")
        /// Default value is "".
        /// </summary>
        string VirtualChannelDLLs { get; set; }

        /// <summary>
        /// True, if the client shall not load third party client plugins.
        /// </summary>
        bool NoTSCAddins { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// True, if the client shall not load EvteTo client plugins.
        /// </summary>
        bool NoEvteToAddins { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Set the max mouse move event latency in milli-seconds. Default value is 12ms. Set it to 0 to disable the feature.
        /// </summary>
        uint MouseMoveMaxLatencyMsec { get; set; }

        /// <summary>
        /// Indicates if containers are to be displayed in separate windows.
        /// </summary>
        bool AllowSplitMKSWindow { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Specifies whether the client can disable AVBuffering. Defaults to true (enabled). Not used for MMR enabled content.
        /// </summary>
        bool CanDisableAVBuffering { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Writes a value to enable/disable the Usb virtual channel. For linux this controls usb and smartcard Redirection.
        /// </summary>
        bool UsbVirtualChannelEnabled { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Allows the Elbelix administrator to allow or deny home site redirection to members of this pool when the defaultSite setting for a user matches their current location.
        /// </summary>
        bool EnableHomeSiteRedirection { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// When set to true, an initial empty Login Screen will be displayed for a short time before switching to the real Login Screen.
        /// </summary>
        bool LoginScreenLongevityEnabled { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// A '\n' joined string of mac addresses. Client will then deny following Mac Addresses:
        /// - All of the mac addresses match the client-configuration's mac address.
        /// - The part mac addresses matches the client-configuration's mac address.
        /// </summary>
        string[] DeniedMacAddressList { set; }

        /// <summary>
        /// Set the folder path that the client's localized messages JSON file is located at.
        /// In case of failed to read from the configured path, it will fall back to default OS path. The language resource will be loaded from the ICU dataset file.
        /// Please note the de-DE-u-co-phonebk locale, which sets collation by phonebook, is deprecated and will be mapped to the newer syntax internally.
        /// </summary>
        string LocalizedMessagePath { set; }

        /// <summary>
        /// Set the domain which the localized messages JSON file belongs to. Default value is sdk.
        /// </summary>
        string LocalizedMessageDomain { set; }

        /// <summary>
        /// Event source that fires when ShutdownClientRequested is detected from partner app instead of from Elbelix Server.
        /// </summary>
        /// <value>The client is to be shut down by the partner's call to ShutdownClient.</value>
        ElbelixEventT<bool> PartnerAppShutDownClient { get; }

        /// <summary>
        /// The time, in milliseconds, the client connection should remain active after the window is closed.
        /// </summary>
        uint BlastCloseTimeoutMsec { get; set; }

        /// <summary>
        /// Indicates the timeout in seconds to ping the proxy before failing over to the server through default tunnel route. Default value is 4 seconds.
        /// </summary>
        uint ProxyFailoverPingTimeoutSec { get; set; }

        /// <summary>
        /// Allow to use the resolution DPI matches between server and local client.
        /// </summary>
        bool AllowSyncResolutionDpiToServer { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates if Windows Hello for Business will be disabled or not.
        /// </summary>
        bool DisableWindowsHelloForBusinessCredentials { [return: MarshalAs(UnmanagedType.I1)] get; [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// Indicates whether the code should run as a system.
        /// </summary>
        bool RunCodeAsSystem { [param: MarshalAs(UnmanagedType.I1)] set; }

        /// <summary>
        /// The client type reported in the client info message.
        /// </summary>
        string ClientType { get; }

        /// <summary>
        /// Enforce clients to use ECDH,including the non-ECDH client
        /// </summary>
        bool EnforceECDH { [param: MarshalAs(UnmanagedType.I1)] set; }
    }
}

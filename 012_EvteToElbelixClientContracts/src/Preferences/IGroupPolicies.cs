/*
 * Read-only view of the policy settings the client consumes: server and credential defaults, TLS
 * and certificate options, UI and menu visibility, codecs, RDP, USB and tunnel settings. Most
 * members are nullable, so a policy can have no value, and that case stays distinct from an
 * explicit false or zero. A few counts, timeouts and flags are plain uint or bool and so always
 * carry a value. IsFeatureDisabled is the only method.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Security;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IGroupPolicies
    {
        string ServerURL { get; }
        string UserName { get; }
        /// <summary>
        /// A SecureString keeps the password out of an ordinary immutable string.
        /// </summary>
        SecureString Password { get; }
        string DomainName { get; }
        string DesktopName { get; }
        /// <summary>
        /// Nullable value type, so having no layout is distinct from the type's default value.
        /// </summary>
        DesktopLayout? DesktopLayout { get; }
        /// <summary>
        /// A nullable Size, so no locked size is distinct from a 0 by 0 Size.
        /// </summary>
        Size? LockedScreenSize { get; }
        bool? EnableFIPSMode { get; }
        bool? EnableSmartCardSSO { get; }
        bool? IgnoreRevocation { get; }
        bool? NoTSCAddins { get; }
        bool? DisableTimeZoneForwarding { get; }
        bool? AutomaticInputFocus { get; }
        bool? DisableToast { get; }
        // Although the name of this GPO is 'DisableHomeSiteRedirection', the value seems
        // to be interpreted logically the same as 'EnableHomeSiteRedirection',
        // so, this current code maps the GPO value for setting the
        // 'DisableHomeSiteRedirection' property.
        bool? EnableHomeSiteRedirection { get; }
        bool? EnableRelativeMouse { get; }
        bool? DisableDisconnectMessages { get; }
        bool? DisableServerSessionTimeOutMessage { get; }
        bool? HideClientAfterLaunchSession { get; }
        bool? EnableJumplist { get; }
        bool? LogInAsCurrentUser { get; }
        bool? LogInAsCurrentUserDefault { get; }
        bool? LogInAsCurrentUserDisplay { get; }
        bool? AzureActiveDirectoryLogin { get; }
        bool? AzureActiveDirectoryLoginDisplay { get; }
        bool? AzureActiveDirectoryLoginVADCAlwaysPrompt { get; }
        bool? AzureActiveDirectoryLoginVADCEnabled { get; }
        string AzureActiveDirectoryClientId { get; }
        string AzureActiveDirectoryDeviceResourceUriPrefix { get; }
        string HelpURL { get; }
        string ErrorFooterText { get; }
        string AutoUpdateURL { get; }
        bool? AutoUpdateAllowed { get; }
        bool? AutoCheckForUpdate { get; }
        bool? AutoUpdateMessagePopUp { get; }
        bool? AutoUpdateAllowSkip { get; }
        string DefaultServer { get; }
        /// <summary>
        /// TLS 1.1/1.2 and TLS 1.3 have separate nullable switches, so either can be set without
        /// the other; cipher and algorithm settings stay raw strings.
        /// </summary>
        bool? EnableTLSv11TLSv12 { get; }
        string SSLCipherList { get; }
        bool? EnableTLSv13 { get; }
        string SSLCipherSuites { get; }
        string SSLSignatureAlgorithms { get; }
        string SSLSupportedGroups { get; }
        bool? StrictCertRevocationCheck { get; }
        bool? AllowCmdLineCredentials { get; }
        bool? AlwaysOnTop { get; }
        bool? PinTheShade { get; }
        bool? EnableShade { get; }
        bool? DisableSharing { get; }
        bool? DisableFileRedirection { get; }
        bool? RecursiveUnlockEnabled { get; }
        bool? AutoInstallShortcuts { get; }
        bool? ListSmartCardCertsOnly { get; }
        bool? AllowDisplayScaling { get; }
        /// <summary>
        /// Hotkey policies are raw strings split into modifier and function-key parts, with
        /// second-modifier variants for grab and ungrab; parsing is left to the consumer.
        /// </summary>
        string DisplaySwitchModifierKey { get; }
        string DisplaySwitchFunctionKey { get; }
        string GrabDesktopModifierKey { get; }
        string SecondGrabDesktopModifierKey { get; }
        string GrabDesktopFunctionKey { get; }
        string UngrabDesktopModifierKey { get; }
        string SecondUngrabDesktopModifierKey { get; }
        string UngrabDesktopFunctionKey { get; }
        bool? MinimizeToTaskBar { get; }
        bool? BlastConnectThroughProxy { get; }
        bool? DisableDisplayNetworkState { get; }
        bool? DisableEntitlementFolderFeature { get; }
        /// <summary>
        /// uint?, so the dump count cannot be negative and may be absent; the dump type stays a
        /// string.
        /// </summary>
        uint? GlobalMaxDumpCount { get; }
        string GlobalDumpType { get; }
        /// <summary>
        /// Enum policies are nullable, so no value differs from each enum's first member, e.g.
        /// Thumbprint at 0 for ProtocolConnectionCertCheckMode.
        /// </summary>
        CertificateVerifyMode? CertificateVerification { get; }
        bool? AllowSSLProxy { get; }
        ProtocolConnectionCertCheckMode? ProtocolCertCheckMode { get; }
        bool? AutoSyncToggleKeys { get; }
        bool? AllowResolutionDpiSync { get; }
        bool? UserAffinity { get; }
        bool? AllowFallBackToNTLM { get; }
        /// <summary>
        /// Server lists come as IEnumerable&lt;string&gt;, so consumers must treat null and an
        /// empty sequence as separate cases.
        /// </summary>
        IEnumerable<string> ServersAlwaysUseNTLM { get; }
        IEnumerable<string> ServersTrustedForDelegation { get; }
        bool? EnableDamageOverlays { get; }
        bool? EnableMoveDrivenHostDrag { get; }
        bool? EnableTitlebarHostDrag { get; }
        bool? DisableWindowsHelloForBusinessCredentials { get; }
        bool? EnableOptimizedWindowResize { get; }
        bool? EnableNotificationAreaRedirection { get; }
        bool? EnableAeroPeek { get; }
        bool? ForceFloatingLanguageBarOff { get; }
        bool? GHIMessagesOverMKSControl { get; }
        bool? AlwaysRespectTopMostWindowStyle { get; }
        bool? RefreshDesktopIcons { get; }
        bool? AllowConvertNormalWindowToMenu { get; }
        bool? EnableHighQualityTaskbarIcons { get; }
        /// <summary>
        /// A string, not an enum, so its accepted values are not constrained by the type.
        /// </summary>
        string IpProtocolUsage { get; }
        bool? ForceUnityPaused { get; }
        bool? ForceUnityOff { get; }
        /// <summary>
        /// uint?, so the timeout cannot be negative and may be absent; the type fixes no unit.
        /// </summary>
        uint? ForceUnityTimeout { get; }
        bool? EventBasedScrollingEnabled { get; }
        bool? EnableSoftKeypad { get; }
        bool? AllowClientBlastCodec { get; }
        bool? AllowClientH264 { get; }
        bool? AllowClientH264YUV444 { get; }
        bool? AllowClientHEVC { get; }
        bool? AllowClientHEVCYUV444 { get; }
        bool? AllowClientHDR { get; }
        bool? AllowClientAV1 { get; }
        bool? EnableWindowOptimizations { get; }
        string DecodeCapsProbingMode { get; }
        /// <summary>
        /// A plain uint, so it has no unset state and 0 is a real value, unlike the nullable
        /// UDPVersion below.
        /// </summary>
        uint DecoderImageCacheSize { get; }
        uint? UDPVersion { get; }
        bool? ClientEnableMMR { get; }
        bool? EnableWebRTCRedirection { get; }
        bool? UnauthenticatedAccessEnabled { get; }
        string UnauthenticatedAccessAccount { get; }
        string UsernameLabel { get; }
        string PasscodeLabel { get; }
        string AuthHeader { get; }
        /// <summary>
        /// Both reconnect behaviours are nullable enums, so an unset policy is distinct from either
        /// enum's first member.
        /// </summary>
        ApplicationReconnectBehavior? AppReconnectBehavior { get; }
        AllSessionsDisconnectedBehavior? AllSessionsDisconnectedBehavior { get; }
        string ClientMachinePrincipal { get; }
        bool? AutoConnectUsbOnStartup { get; }
        bool? AutoConnectUsbOnInsert { get; }
        bool? UsbRedirInstalled { get; }
        bool? DisableSDR { get; }
        bool? DisableVIP { get; }
        /// <summary>
        /// RDP numeric options are int?, so the type allows negative values as well as absence; no
        /// range is enforced here.
        /// </summary>
        int? RdpColorDepth { get; }
        int? RdpAudioRedirectionMode { get; }
        int? RdpKeyboardHookMode { get; }
        int? RdpBitmapCacheSize { get; }
        int? RdpBitmapVirtualCacheSize { get; }
        int? RdpBitmapVirtualCache16BppSize { get; }
        int? RdpBitmapVirtualCache24BppSize { get; }
        int? RdpBitmapVirtualCache32BppSize { get; }
        bool? RdpDisableWallpaper { get; }
        bool? RdpDisableFullWindowDrag { get; }
        bool? RdpDisableMenuAnimations { get; }
        bool? RdpDisableTheming { get; }
        bool? RdpEnableEnhancedGraphics { get; }
        bool? RdpDisableCursorShadow { get; }
        bool? RdpRedirectDrives { get; }
        bool? RdpAudioRedirectionEnable { get; }
        bool? RdpRedirectPrinters { get; }
        bool? RdpRedirectPorts { get; }
        bool? RdpRedirectSmartCards { get; }
        bool? RdpRedirectClipboard { get; }
        bool? RdpEnableCompression { get; }
        bool? RdpShadowBitmap { get; }
        bool? RdpCachePersistenceActive { get; }
        bool? RdpRedirectPlugAndPlayDevices { get; }
        bool? RdpFontSmoothing { get; }
        bool? RdpDesktopComposition { get; }
        bool? RdpEnableAutoReconnect { get; }
        bool? RdpRedirectAudioCapture { get; }
        bool? RdpEnableCredSspSupport { get; }
        bool? DontDisplayLastUserName { get; }
        /// <summary>
        /// The connection mode is a string, while the TCP connect and UDP send counts are plain
        /// uint and always present.
        /// </summary>
        string BENITServerConnectionMode { get; }
        uint BENITTcpConnectCount { get; }
        uint BENITUdpSendCount { get; }
        /// <summary>
        /// A single string rather than a list type, so any separator handling is up to the
        /// consumer.
        /// </summary>
        string TunnelProxyBypassList { get; }
        bool? AllowDataSharing { get; }
        bool? AllowPluginUpdate { get; }
        bool? ClientInfoSkipMachineDN { get; }
        bool? EnforceECDH { get; }
        bool? CanDisableAVBuffering { get; }
        bool? UsbVirtualChannelEnabled { get; }
        bool? ForcePrivateMode { get; }
        /// <summary>
        /// Returns a plain bool per Features value, so every feature gets a definite answer, unlike
        /// the nullable properties.
        /// </summary>
        bool IsFeatureDisabled(Features feature);
        bool? SingleAutoConnect { get; }
        string VirtualChannelDLLs { get; }
        /// <summary>
        /// Like BlastCloseTimeoutMsec and ProxyFailoverPingTimeoutSec, this is a non-nullable uint
        /// whose unit appears in its name.
        /// </summary>
        uint MouseMoveMaxLatencyMsec { get; }
        /// <summary>
        /// Menu and toolbar visibility toggles, each a separate nullable flag.
        /// </summary>
        bool? HideRestartDesktopInDesktopContextMenu { get; }
        bool? HideResetDesktopInDesktopContextMenu { get; }
        bool? HideDisplayInDesktopContextMenu { get; }
        bool? HideSettingsInDesktopContextMenu { get; }
        bool? HideCreateShortcutToDesktopInDesktopContextMenu { get; }
        bool? HideAddToStartMenuInDesktopContextMenu { get; }
        bool? HideMarkAsFavoriteInDesktopContextMenu { get; }
        bool? HideSettingsInAppContextMenu { get; }
        bool? HideCreateShortcutToDesktopInAppContextMenu { get; }
        bool? HideAddToStartMenuInAppContextMenu { get; }
        bool? HideMarkAsFavoriteInAppContextMenu { get; }
        bool? HideFavoriteInToolbar { get; }
        bool? HideSettingsInToolbar { get; }
        bool? HideSettingsInNotificationMenu { get; }
        bool? HideHelpInDesktopToolbarMenu { get; }
        bool? HideSettingsInDesktopToolbarMenu { get; }
        bool? HideResetDesktopInDesktopToolbarMenu { get; }
        bool? HideRestartDesktopInDesktopToolbarMenu { get; }
        bool? HideConnectUsbDeviceInDesktopToolbarMenu { get; }
        bool? ShowBluetoothIcon { get; }
        /// <summary>
        /// Plain bool, like TabletMode, so it has no absent state.
        /// </summary>
        bool LoginScreenLongevityEnabled { get; }
        bool? AllowSplitMKSWindow { get; }
        bool? NonInteractiveEnabled { get; }
        /// <summary>
        /// An array, so callers may get null, an empty array or several entries.
        /// </summary>
        string[] DeniedMacAddressList { get; }
        uint BlastCloseTimeoutMsec { get; }
        bool? BlockMultipleInstances { get; }
        bool TabletMode { get; }
        bool? EnableHWAcceleration { get; }
        bool? EnableRichVisualExperience { get; }
        bool? RunCodeAsSystem { get; }
        uint ProxyFailoverPingTimeoutSec { get; }
        bool? DisableClientIdleTimeOutMessage { get; }
        bool? EnablePasswordReveal { get; }
    }
}

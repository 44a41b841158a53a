using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System;

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// Provides access to group policies.
    /// </summary>
    public class GroupPolicies : IGroupPolicies
    {
        private const string VdmRegistry = @"EvteTo, Inc.\EvteTo VDM";
        private const string VIPRegistry = @"EvteTo, Inc.\EvteTo VDM\PrintRedir";
        private const string DumpRegistry = @"EvteTo, Inc.\EvteTo VDM\Dump";
        private const string ClientRegistry = @"EvteTo, Inc.\EvteTo VDM\Client";
        private const string SecurityRegistry = @"EvteTo, Inc.\EvteTo VDM\Client\Security";
        private const string NTLMRegistry = @"EvteTo, Inc.\EvteTo VDM\Client\Security\NTLMAuthentication";
        private const string AuthLabelRegistry = @"EvteTo, Inc.\EvteTo VDM\Client\AuthLabel";
        private const string RdpSettingsRegistry = @"EvteTo, Inc.\EvteTo VDM\Client\RDP Settings";
        private const string WindowsPolicyRegistry = @"Microsoft\Windows\CurrentVersion\Policies\System";

        // BEAT related constants
        private const uint BENIT_DEFAULT_TCP_CONNECT_COUNT = 1;
        /// <summary>
        /// Default UDP send count. It must lie within
        /// BENIT_MIN_UDP_SENDCOUNT..BENIT_MAX_UDP_SENDCOUNT, because it is returned both for an
        /// unset value and as the out-of-range fallback.
        /// </summary>
        private const uint BENIT_DEFAULT_UDP_SEND_COUNT = 0;
        /// <summary>
        /// Inclusive bounds for BENITTcpConnectCount. The default of 1 must stay inside them.
        /// </summary>
        private const uint BENIT_MIN_TCP_CONNECTCOUNT = 1;
        private const uint BENIT_MAX_TCP_CONNECTCOUNT = 20;
        /// <summary>
        /// Inclusive bounds for BENITUdpSendCount.
        /// </summary>
        private const uint BENIT_MIN_UDP_SENDCOUNT = 0;
        private const uint BENIT_MAX_UDP_SENDCOUNT = 20;

        // MouseMove related constants
        private const uint MIN_MOUSE_MOVE_MAX_LATENCY_MSEC = 0;
        /// <summary>
        /// Inclusive upper bound for MouseMoveMaxLatencyMsec. Larger values are not clamped to it;
        /// they are replaced with 0.
        /// </summary>
        private const uint MAX_MOUSE_MOVE_MAX_LATENCY_MSEC = 50;

        // Blast close timeout related constants
        private const uint MIN_BLAST_CLOSE_TIMEOUT_MSEC = 0;
        /// <summary>
        /// Inclusive range for BlastCloseTimeoutMsec. A value above the maximum is replaced with
        /// DEFAULT_BLAST_CLOSE_TIMEOUT_MSEC rather than clamped.
        /// </summary>
        private const uint MAX_BLAST_CLOSE_TIMEOUT_MSEC = 60000;
        /// <summary>
        /// 2000 ms. It is returned when the policy is unset and when the policy is out of range.
        /// </summary>
        private const uint DEFAULT_BLAST_CLOSE_TIMEOUT_MSEC = 2000;

        private IGroupPolicyFactory groupPolicyFactory;

        private string errorFooterText;
        private IGroupPolicy serverURL;
        private IGroupPolicy userName;
        private IGroupPolicy domainName;
        private IGroupPolicy desktopName;
        private IGroupPolicy autoSyncToggleKeys;
        private IGroupPolicy enableFIPSMode;
        private IGroupPolicy enableSmartCardSSO;
        private IGroupPolicy ignoreRevocation;
        private IGroupPolicy lockedGuestWidth;
        private IGroupPolicy lockedGuestHeight;
        private IGroupPolicy noTSCAddins;
        private IGroupPolicy disableTimeZoneForwarding;
        private IGroupPolicy automaticInputFocus;
        private IGroupPolicy disableToast;
        private IGroupPolicy enableHomeSiteRedirection;
        private IGroupPolicy enableRelativeMouse;
        private IGroupPolicy disableDisconnectMessages;
        private IGroupPolicy disableServerSessionTimeOutMessage;
        private IGroupPolicy hideClientAfterLaunchSession;
        private IGroupPolicy enableJumplist;
        private IGroupPolicy logInAsCurrentUserDisplay;
        private IGroupPolicy helpURL;
        private IGroupPolicy enableTLSv11TLSv12;
        private IGroupPolicy sslCipherList;
        private IGroupPolicy enableTLSv13;
        private IGroupPolicy sslCipherSuites;
        private IGroupPolicy sslSignatureAlgorithms;
        private IGroupPolicy sslSupportedGroups;
        private IGroupPolicy strictCertRevocationCheck;
        private IGroupPolicy autoUpdateURL;
        private IGroupPolicy autoUpdateAllowed;
        private IGroupPolicy autoCheckForUpdate;
        private IGroupPolicy autoUpdateMessagePopUp;
        private IGroupPolicy autoUpdateAllowSkip;
        private IGroupPolicy defaultServer;
        private IGroupPolicy allowCmdLineCredentials;
        private IGroupPolicy alwaysOnTop;
        private IGroupPolicy enableShade;
        private IGroupPolicy recursiveUnlockEnabled;
        private IGroupPolicy autoInstallShortcuts;
        private IGroupPolicy listSmartCardCertsOnly;
        private IGroupPolicy allowDisplayScaling;
        private IGroupPolicy allowPluginUpdate;
        private IGroupPolicy displaySwitchModifierKey;
        private IGroupPolicy displaySwitchFunctionKey;
        private IGroupPolicy grabDesktopModifierKey;
        private IGroupPolicy secondGrabDesktopModifierKey;
        private IGroupPolicy grabDesktopFunctionKey;
        private IGroupPolicy ungrabDesktopModifierKey;
        private IGroupPolicy secondUngrabDesktopModifierKey;
        private IGroupPolicy ungrabDesktopFunctionKey;
        private IGroupPolicy minimizeToTaskBar;
        private IGroupPolicy blastConnectThroughProxy;
        private IGroupPolicy disableDisplayNetworkState;
        private IGroupPolicy disableEntitlementFolderFeature;
        private IGroupPolicy allowSSLProxy;
        private IGroupPolicy protocolCertCheckMode;
        private IGroupPolicy allowResolutionDpiSync;
        private IGroupPolicy userAffinity;
        private IGroupPolicy allowNTLMAuth;
        private IGroupPolicy disableWindowsHelloForBusinessCredentials;
        private IGroupPolicy allowFallBackToNTLM;
        private IGroupPolicy serversAlwaysUseNTLM;
        private IGroupPolicy serversTrustedForDelegation;
        private IGroupPolicy logInAsCurrentUser;
        private IGroupPolicy logInAsCurrentUserDefault;
        private IGroupPolicy globalMaxDumpCount;
        private IGroupPolicy globalDumpType;
        private IGroupPolicy certificateVerification;
        private IGroupPolicy enableDamageOverlays;
        private IGroupPolicy enableMoveDrivenHostDrag;
        private IGroupPolicy enableTitlebarHostDrag;
        private IGroupPolicy enableOptimizedWindowResize;
        private IGroupPolicy enableNotificationAreaRedirection;
        private IGroupPolicy enableAeroPeek;
        private IGroupPolicy forceFloatingLanguageBarOff;
        private IGroupPolicy ghiMessagesOverMKSControl;
        private IGroupPolicy alwaysRespectTopMostWindowStyle;
        private IGroupPolicy refreshDesktopIcons;
        private IGroupPolicy allowConvertNormalWindowToMenu;
        private IGroupPolicy enableHighQualityTaskbarIcons;
        private IGroupPolicy ipProtocolUsage;
        private IGroupPolicy forceUnityPaused;
        private IGroupPolicy forceUnityOff;
        private IGroupPolicy forceUnityTimeout;
        private IGroupPolicy eventBasedScrollingEnabled;
        private IGroupPolicy enableSoftKeypad;
        private IGroupPolicy allowClientBlastCodec;
        private IGroupPolicy allowClientH264;
        private IGroupPolicy allowClientH264YUV444;
        private IGroupPolicy allowClientHEVC;
        private IGroupPolicy allowClientHEVCYUV444;
        private IGroupPolicy allowClientHDR;
        private IGroupPolicy allowClientAV1;
        private IGroupPolicy enableWindowOptimizations;
        private IGroupPolicy decodeCapsProbingMode;
        private IGroupPolicy decoderImageCacheSize;
        private IGroupPolicy udpVersion;
        private IGroupPolicy clientEnableMMR;
        private IGroupPolicy enableWebRTCRedirection;
        private IGroupPolicy usernameLabel;
        private IGroupPolicy passcodeLabel;
        private IGroupPolicy authHeader;
        private IGroupPolicy appReconnectBehavior;
        private IGroupPolicy allSessionsDisconnectedBehavior;
        private IGroupPolicy clientMachinePrincipal;
        private IGroupPolicy unauthenticatedAccessEnabled;
        private IGroupPolicy azureActiveDirectoryEnabled;
        private IGroupPolicy azureActiveDirectoryDisplay;
        private IGroupPolicy azureActiveDirectoryVADCAlwaysPrompt;
        private IGroupPolicy azureActiveDirectoryLoginVADCEnabled;
        private IGroupPolicy azureActiveDirectoryClientId;
        private IGroupPolicy azureActiveDirectoryDeviceResourceUriPrefix;
        private IGroupPolicy unauthenticatedAccessAccount;
        private IGroupPolicy usbConnectOnStartup;
        private IGroupPolicy usbConnectOnInsert;
        private IGroupPolicy usbRedirInstalled;
        private IGroupPolicy disableVIP;
        private IGroupPolicy disableSDR;
        private IGroupPolicy rdpColorDepth;
        private IGroupPolicy rdpAudioRedirectionMode;
        private IGroupPolicy rdpKeyboardHookMode;
        private IGroupPolicy rdpBitmapCacheSize;
        private IGroupPolicy rdpBitmapVirtualCacheSize;
        private IGroupPolicy rdpBitmapVirtualCache16BppSize;
        private IGroupPolicy rdpBitmapVirtualCache24BppSize;
        private IGroupPolicy rdpBitmapVirtualCache32BppSize;
        private IGroupPolicy rdpDisableWallpaper;
        private IGroupPolicy rdpDisableFullWindowDrag;
        private IGroupPolicy rdpDisableMenuAnimations;
        private IGroupPolicy rdpDisableTheming;
        private IGroupPolicy rdpEnableEnhancedGraphics;
        private IGroupPolicy rdpDisableCursorShadow;
        private IGroupPolicy rdpRedirectDrives;
        private IGroupPolicy rdpAudioRedirectionEnable;
        private IGroupPolicy rdpRedirectPrinters;
        private IGroupPolicy rdpRedirectPorts;
        private IGroupPolicy rdpRedirectSmartCards;
        private IGroupPolicy rdpRedirectClipboard;
        private IGroupPolicy rdpEnableCompression;
        private IGroupPolicy rdpShadowBitmap;
        private IGroupPolicy rdpCachePersistenceActive;
        private IGroupPolicy rdpRedirectPlugAndPlayDevices;
        private IGroupPolicy rdpFontSmoothing;
        private IGroupPolicy rdpDesktopComposition;
        private IGroupPolicy rdpEnableAutoReconnect;
        private IGroupPolicy rdpRedirectAudioCapture;
        private IGroupPolicy rdpEnableCredSspSupport;
        private IGroupPolicy dontDisplayLastUserName;
        private IGroupPolicy benitServerConnectionMode;
        private IGroupPolicy benitTcpConnectCount;
        private IGroupPolicy benitUdpSendCount;
        private IGroupPolicy tunnelProxyBypassList;
        private IGroupPolicy allowDataSharing;
        private IGroupPolicy disabledFeatures;
        private IGroupPolicy singleAutoConnect;
        private IGroupPolicy clientInfoSkipMachineDN;
        private IGroupPolicy enforceECDH;
        private IGroupPolicy virtualChannelDLLs;
        private IGroupPolicy mouseMoveMaxLatencyMsec;
        private IGroupPolicy hideRestartDesktopDesktopContext;
        private IGroupPolicy hideResetDesktopDesktopContext;
        private IGroupPolicy hideDisplayDesktopContext;
        private IGroupPolicy hideSettingsDesktopContext;
        private IGroupPolicy hideCreateShortcutToDesktopDesktopContext;
        private IGroupPolicy hideAddToStartMenuDesktopContext;
        private IGroupPolicy hideMarkAsFavoriteDesktopContext;
        private IGroupPolicy hideSettingsAppContext;
        private IGroupPolicy hideCreateShortcutToDesktopAppContext;
        private IGroupPolicy hideAddToStartMenuAppContext;
        private IGroupPolicy hideMarkAsFavoriteAppContext;
        private IGroupPolicy hideFavoriteToolbar;
        private IGroupPolicy hideSettingsToolbar;
        private IGroupPolicy hideSettingsNotificationMenu;
        private IGroupPolicy hideHelpDesktopMenu;
        private IGroupPolicy hideSettingsDesktopMenu;
        private IGroupPolicy hideResetDesktopDesktopMenu;
        private IGroupPolicy hideRestartDesktopDesktopMenu;
        private IGroupPolicy hideConnectUsbDeviceDesktopMenu;
        private IGroupPolicy showBluetoothIcon;
        private IGroupPolicy allowSplitMKSWindow;
        private IGroupPolicy nonInteractiveEnabled;
        private IGroupPolicy deniedMacAddressList;
        private IGroupPolicy blastCloseTimeoutMsec;
        private IGroupPolicy runCodeAsSystem;
        private IGroupPolicy proxyFailoverPingTimeoutSec;
        private IGroupPolicy disableClientIdleTimeOutMessage;
        private IGroupPolicy enablePasswordReveal;

        /// <summary>
        /// Gets the server's URL.
        /// </summary>
        public string ServerURL
        {
            get
            {
                // Pattern used throughout: the policy object is created lazily on first access and
                // reused afterwards. The value itself is read through GetValue on every call. The
                // null check and the assignment are not synchronized, so concurrent first accesses
                // may each create an object.
                return (this.serverURL ?? (this.serverURL = this.groupPolicyFactory.Create(ClientRegistry, "ServerURL", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        public string UserName
        {
            get
            {
                return (this.userName ?? (this.userName = this.groupPolicyFactory.Create(ClientRegistry, "UserName", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        public SecureString Password
        {
            get
            {
                // Created on every access and never cached, so no policy object for the password
                // stays referenced by this instance. Each call returns a new SecureString that the
                // caller is responsible for.
                return this.groupPolicyFactory.Create(ClientRegistry, "Password", RegScope.ALL).GetSecureValue();
            }
        }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        public string DomainName
        {
            get
            {
                return (this.domainName ?? (this.domainName = this.groupPolicyFactory.Create(ClientRegistry, "DomainName", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the desktop name.
        /// </summary>
        public string DesktopName
        {
            get
            {
                return (this.desktopName ?? (this.desktopName = this.groupPolicyFactory.Create(ClientRegistry, "DesktopName", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Get the desktop layout
        /// </summary>
        public DesktopLayout? DesktopLayout
        {
            get
            {
                // Read fresh on every access, not cached. Invalid or unset text yields null rather
                // than an exception, because it is validated before conversion.
                string value = this.groupPolicyFactory.Create(ClientRegistry, "DesktopLayout", RegScope.ALL).GetValue();
                if (value.IsValidDesktopLayout())
                {
                    // The two out values from ValueToDesktopLayout are not needed for the layout
                    // itself and are discarded.
                    int? unused1, unused2;
                    // Relies on IsValidDesktopLayout guaranteeing that ValueToDesktopLayout
                    // returns a non-null value. Otherwise .Value would throw.
                    return value.ValueToDesktopLayout(out unused1, out unused2).Value;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the policy for synchronization of toggle keys.
        /// </summary>
        public bool? AutoSyncToggleKeys
        {
            get
            {
                return (this.autoSyncToggleKeys ?? (this.autoSyncToggleKeys = this.groupPolicyFactory.Create(ClientRegistry, "AutoSyncToggleKeys", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the locked size of the guest screen
        /// </summary>
        public Size? LockedScreenSize
        {
            get
            {
                // Both width and height must be set. If either is missing, the result is null
                // rather than a size with one zero dimension.
                if (this.LockedGuestWidth.HasValue && this.LockedGuestHeight.HasValue)
                    return new Size(this.LockedGuestWidth.Value, this.LockedGuestHeight.Value);

                return null;
            }
        }

        /// <summary>
        /// Private helper feeding LockedScreenSize. The policy object is cached, but the value is
        /// read again on each access, so LockedScreenSize reads it twice per call.
        /// </summary>
        private int? LockedGuestWidth
        {
            get
            {
                return (this.lockedGuestWidth ?? (this.lockedGuestWidth = this.groupPolicyFactory.Create(ClientRegistry, "LockedGuestWidth", RegScope.ALL))).GetValue<int>();
            }
        }

        private int? LockedGuestHeight
        {
            get
            {
                return (this.lockedGuestHeight ?? (this.lockedGuestHeight = this.groupPolicyFactory.Create(ClientRegistry, "LockedGuestHeight", RegScope.ALL))).GetValue<int>();
            }
        }

        /// <summary>
        /// Gets the policy for enable FIPS.
        /// </summary>
        public bool? EnableFIPSMode
        {
            get
            {
                // Reads from the HKLM scope, while the neighbouring security settings use
                // ALL.
                return (this.enableFIPSMode ?? (this.enableFIPSMode = this.groupPolicyFactory.Create(SecurityRegistry, "EnableFIPSMode", RegScope.HKLM))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for SmartCard SSO.
        /// </summary>
        public bool? EnableSmartCardSSO
        {
            get
            {
                return (this.enableSmartCardSSO ?? (this.enableSmartCardSSO = this.groupPolicyFactory.Create(SecurityRegistry, "EnableSmartCardSSO", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for ignore revocation SmartCard.
        /// </summary>
        public bool? IgnoreRevocation
        {
            get
            {
                return (this.ignoreRevocation ?? (this.ignoreRevocation = this.groupPolicyFactory.Create(SecurityRegistry, "IgnoreRevocation", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for blocking TSC addins.
        /// </summary>
        public bool? NoTSCAddins
        {
            get
            {
                return (this.noTSCAddins ?? (this.noTSCAddins = this.groupPolicyFactory.Create(ClientRegistry, "NoTSCAddins", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the timezone redirection.
        /// </summary>
        public bool? DisableTimeZoneForwarding
        {
            get
            {
                return (this.disableTimeZoneForwarding ?? (this.disableTimeZoneForwarding = this.groupPolicyFactory.Create(ClientRegistry, "DisableTimeZoneForwarding", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for automatic input focus.
        /// </summary>
        public bool? AutomaticInputFocus
        {
            get
            {
                return (this.automaticInputFocus ?? (this.automaticInputFocus = this.groupPolicyFactory.Create(ClientRegistry, "AutomaticInputFocus", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the toast notifications.
        /// </summary>
        public bool? DisableToast
        {
            get
            {
                return (this.disableToast ?? (this.disableToast = this.groupPolicyFactory.Create(ClientRegistry, "DisableToast", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling home site redirection.
        /// </summary>
        public bool? EnableHomeSiteRedirection
        {
            get
            {
                return (this.enableHomeSiteRedirection ?? (this.enableHomeSiteRedirection = this.groupPolicyFactory.Create(ClientRegistry, "EnableHomeSiteRedirection", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling relative mouse.
        /// </summary>
        public bool? EnableRelativeMouse
        {
            get
            {
                return (this.enableRelativeMouse ?? (this.enableRelativeMouse = this.groupPolicyFactory.Create(ClientRegistry, "EnableRelativeMouse", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the disconnect messages.
        /// </summary>
        public bool? DisableDisconnectMessages
        {
            get
            {
                return (this.disableDisconnectMessages ?? (this.disableDisconnectMessages = this.groupPolicyFactory.Create(ClientRegistry, "DisableDisconnectMessages", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the server session timeout messages.
        /// </summary>
        public bool? DisableServerSessionTimeOutMessage
        {
            get
            {
                return (this.disableServerSessionTimeOutMessage ?? (this.disableServerSessionTimeOutMessage = this.groupPolicyFactory.Create(ClientRegistry, "DisableServerSessionTimeOutMessage", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the client after a session is launched.
        /// </summary>
        public bool? HideClientAfterLaunchSession
        {
            get
            {
                return (this.hideClientAfterLaunchSession ?? (this.hideClientAfterLaunchSession = this.groupPolicyFactory.Create(ClientRegistry, "HideClientAfterLaunchSession", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling the Microsoft Windows taskbar jumplist.
        /// </summary>
        public bool? EnableJumplist
        {
            get
            {
                return (this.enableJumplist ?? (this.enableJumplist = this.groupPolicyFactory.Create(SecurityRegistry, "EnableJumplist", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling login to broker via Azure AD.
        /// </summary>
        public bool? AzureActiveDirectoryLogin
        {
            get
            {
                return (this.azureActiveDirectoryEnabled ?? (this.azureActiveDirectoryEnabled = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryLogin", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for displaying Azure Active Directory as a list item on login page.
        /// </summary>
        public bool? AzureActiveDirectoryLoginDisplay
        {
            get
            {
                return (this.azureActiveDirectoryDisplay ?? (this.azureActiveDirectoryDisplay = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryLogin_Display", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for always prompting Azure AD tenant login URL
        /// </summary>
        public bool? AzureActiveDirectoryLoginVADCAlwaysPrompt
        {
            get
            {
                return (this.azureActiveDirectoryVADCAlwaysPrompt ?? (this.azureActiveDirectoryVADCAlwaysPrompt = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryLoginVADCAlwaysPrompt", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets whether VADC is enabled for Azure AD Login URL
        /// </summary>
        public bool? AzureActiveDirectoryLoginVADCEnabled
        {
            get
            {
                return (this.azureActiveDirectoryLoginVADCEnabled ?? (this.azureActiveDirectoryLoginVADCEnabled = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryLoginVADCEnabled", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the application ID identifying Elbelix to Azure AD
        /// </summary>
        public string AzureActiveDirectoryClientId
        {
            get
            {
                return (this.azureActiveDirectoryClientId ?? (this.azureActiveDirectoryClientId = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryClientId", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the application ID URI that Elbelix uses to request tokens for device authentication
        /// </summary>
        public string AzureActiveDirectoryDeviceResourceUriPrefix
        {
            get
            {
                return (this.azureActiveDirectoryDeviceResourceUriPrefix ?? (this.azureActiveDirectoryDeviceResourceUriPrefix = this.groupPolicyFactory.Create(SecurityRegistry, "AzureActiveDirectoryDeviceResourceUriPrefix", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for allowing login as the currently logged-in Windows user.
        /// </summary>
        public bool? LogInAsCurrentUser
        {
            get
            {
                return (this.logInAsCurrentUser ?? (this.logInAsCurrentUser = this.groupPolicyFactory.Create(SecurityRegistry, "LogInAsCurrentUser", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for setting the default value for the 'Log in as current user' checkbox in the Elbelix Client.
        /// </summary>
        public bool? LogInAsCurrentUserDefault
        {
            get
            {
                return (this.logInAsCurrentUserDefault ?? (this.logInAsCurrentUserDefault = this.groupPolicyFactory.Create(SecurityRegistry, "LogInAsCurrentUser_Default", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing the display of the 'Log in as current user' checkbox in the Elbelix Client.
        /// </summary>
        public bool? LogInAsCurrentUserDisplay
        {
            get
            {
                return (this.logInAsCurrentUserDisplay ?? (this.logInAsCurrentUserDisplay = this.groupPolicyFactory.Create(SecurityRegistry, "LogInAsCurrentUser_Display", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the help URL.
        /// </summary>
        public string HelpURL
        {
            get
            {
                return (this.helpURL ?? (this.helpURL = this.groupPolicyFactory.Create(ClientRegistry, "HelpURL", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the server's connection error footer text.
        /// </summary>
        public string ErrorFooterText
        {
            get
            {
                // The footer text is computed once and then cached for the lifetime of this
                // instance, including the empty result.
                if (this.errorFooterText == null)
                {
                    // Set to empty before reading, so a missing setting, a missing file or a read
                    // failure all leave a cached empty string, and the file is not retried on
                    // later calls.
                    this.errorFooterText = string.Empty;
                    string errorFooterFile = this.groupPolicyFactory.Create(ClientRegistry, "ErrorFooterTextFile", RegScope.ALL).GetValue();
                    // An unset or empty registry path, or a path to a file that does not exist,
                    // gives an empty footer without attempting a read.
                    if (!string.IsNullOrEmpty(errorFooterFile) && File.Exists(errorFooterFile))
                    {
                        // Any I/O, access or encoding exception is swallowed. If ReadAllText
                        // throws, errorFooterText still holds the empty string set above.
                        try
                        {
                            this.errorFooterText = File.ReadAllText(errorFooterFile);
                            // Caps the footer at 2048 characters. For example, a 5000-character
                            // file is cut to its first 2048 characters.
                            if (this.errorFooterText.Length > 2048)
                            {
                                // Substring counts UTF-16 code units, so a surrogate pair
                                // straddling position 2048 would be split.
                                this.errorFooterText = this.errorFooterText.Substring(0, 2048);
                            }
                        }
                        catch
                        {
                            // NOP
                        }
                    }
                }
                return this.errorFooterText;
            }
        }

        /// <summary>
        /// Gets URL of a HTTP server telling the update XML.
        /// </summary>
        public string AutoUpdateURL
        {
            get
            {
                return (this.autoUpdateURL ?? (this.autoUpdateURL = this.groupPolicyFactory.Create(ClientRegistry, "AutoUpdateURL", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the autoupdate is allowed or not.
        /// </summary>
        public bool? AutoUpdateAllowed
        {
            get
            {
                return (this.autoUpdateAllowed ?? (this.autoUpdateAllowed = this.groupPolicyFactory.Create(ClientRegistry, "AutoUpdateAllowed", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the client automatically checks for updates.
        /// </summary>
        public bool? AutoCheckForUpdate
        {
            get
            {
                return (this.autoCheckForUpdate ?? (this.autoCheckForUpdate = this.groupPolicyFactory.Create(ClientRegistry, "AutoCheckForUpdate", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the update message pop up is allowed.
        /// </summary>
        public bool? AutoUpdateMessagePopUp
        {
            get
            {
                return (this.autoUpdateMessagePopUp ?? (this.autoUpdateMessagePopUp = this.groupPolicyFactory.Create(ClientRegistry, "AutoUpdateMessagePopUp", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user can choose to skip to upgrade or not.
        /// </summary>
        public bool? AutoUpdateAllowSkip
        {
            get
            {
                return (this.autoUpdateAllowSkip ?? (this.autoUpdateAllowSkip = this.groupPolicyFactory.Create(ClientRegistry, "AutoUpdateAllowSkip", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for specifying a default server.
        /// </summary>
        public string DefaultServer
        {
            get
            {
                // The registry value name is "MRBroker", not "DefaultServer", and it is read from
                // the HKLM scope.
                return (this.defaultServer ?? (this.defaultServer = this.groupPolicyFactory.Create(ClientRegistry, "MRBroker", RegScope.HKLM))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for enabling TLS 1.1 and TLS 1.2.
        /// </summary>
        public bool? EnableTLSv11TLSv12
        {
            get
            {
                return (this.enableTLSv11TLSv12 ?? (this.enableTLSv11TLSv12 = this.groupPolicyFactory.Create(SecurityRegistry, "EnableTLSv11TLSv12", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the cipher suite list for TLS.
        /// </summary>
        public string SSLCipherList
        {
            get
            {
                return (this.sslCipherList ?? (this.sslCipherList = this.groupPolicyFactory.Create(SecurityRegistry, "SSLCipherList", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for enabling TLS 1.3.
        /// </summary>
        public bool? EnableTLSv13
        {
            get
            {
                return (this.enableTLSv13 ?? (this.enableTLSv13 = this.groupPolicyFactory.Create(SecurityRegistry, "EnableTLSv13", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the cipher suite for TLS 1.3.
        /// </summary>
        public string SSLCipherSuites
        {
            get
            {
                return (this.sslCipherSuites ?? (this.sslCipherSuites = this.groupPolicyFactory.Create(SecurityRegistry, "SSLCipherSuites", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the signature algorithms for TLS 1.2 and TLS 1.3
        /// </summary>
        public string SSLSignatureAlgorithms
        {
            get
            {
                return (this.sslSignatureAlgorithms ?? (this.sslSignatureAlgorithms = this.groupPolicyFactory.Create(SecurityRegistry, "SSLSignatureAlgorithms", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the supported groups for TLS
        /// </summary>
        public string SSLSupportedGroups
        {
            get
            {
                return (this.sslSupportedGroups ?? (this.sslSupportedGroups = this.groupPolicyFactory.Create(SecurityRegistry, "SSLSupportedGroups", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Determines if SSL certificate checks strictly, i.e. revoked certificates are not accepted
        /// </summary>
        public bool? StrictCertRevocationCheck
        {
            get
            {
                return (this.strictCertRevocationCheck ?? (this.strictCertRevocationCheck = this.groupPolicyFactory.Create(SecurityRegistry, "StrictCertRevocationCheck", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing command line credentials.
        /// </summary>
        public bool? AllowCmdLineCredentials
        {
            get
            {
                return (this.allowCmdLineCredentials ?? (this.allowCmdLineCredentials = this.groupPolicyFactory.Create(SecurityRegistry, "AllowCmdLineCredentials", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for keeping the client on top of other windows.
        /// </summary>
        public bool? AlwaysOnTop
        {
            get
            {
                return (this.alwaysOnTop ?? (this.alwaysOnTop = this.groupPolicyFactory.Create(ClientRegistry, "AlwaysOnTop", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for the initial pin state of the shade.
        /// </summary>
        public bool? PinTheShade
        {
            get
            {
                // Not cached, unlike most getters, so every access creates a new policy object and
                // rereads the registry.
                return this.groupPolicyFactory.Create(ClientRegistry, "InitialPinState", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for showing the shade.
        /// </summary>
        public bool? EnableShade
        {
            get
            {
                return (this.enableShade ?? (this.enableShade = this.groupPolicyFactory.Create(ClientRegistry, "EnableShade", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling general device redirection.
        /// </summary>
        public bool? DisableSharing
        {
            get
            {
                // Created on every access rather than cached, so a changed registry value is
                // picked up on the next read.
                return this.groupPolicyFactory.Create(ClientRegistry, "DisableSharing", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling file redirection.
        /// </summary>
        public bool? DisableFileRedirection
        {
            get
            {
                // Created on every access rather than cached.
                return this.groupPolicyFactory.Create(ClientRegistry, "DisableFileRedirection", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing recursive unlock.
        /// </summary>
        public bool? RecursiveUnlockEnabled
        {
            get
            {
                // The registry value name is "EnableRecursiveUnlock" under the Security key.
                return (this.recursiveUnlockEnabled ?? (this.recursiveUnlockEnabled = this.groupPolicyFactory.Create(SecurityRegistry, "EnableRecursiveUnlock", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for auto install shortcuts.
        /// </summary>
        public bool? AutoInstallShortcuts
        {
            get
            {
                return (this.autoInstallShortcuts ?? (this.autoInstallShortcuts = this.groupPolicyFactory.Create(ClientRegistry, "AutomaticallyInstallShortcuts", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for only allowing Smart Card certificates in the UI.
        /// </summary>
        public bool? ListSmartCardCertsOnly
        {
            get
            {
                return (this.listSmartCardCertsOnly ?? (this.listSmartCardCertsOnly = this.groupPolicyFactory.Create(SecurityRegistry, "ListSmartCardCertsOnly", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allow display scaling.
        /// </summary>
        public bool? AllowDisplayScaling
        {
            get
            {
                return (this.allowDisplayScaling ?? (this.allowDisplayScaling = this.groupPolicyFactory.Create(ClientRegistry, "AllowDisplayScaling", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allow plugin update.
        /// </summary>
        public bool? AllowPluginUpdate
        {
            get
            {
                return (this.allowPluginUpdate ?? (this.allowPluginUpdate = this.groupPolicyFactory.Create(ClientRegistry, "AllowPluginUpdate", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for the display switch modifier key.
        /// </summary>
        public string DisplaySwitchModifierKey
        {
            get
            {
                return (this.displaySwitchModifierKey ?? (this.displaySwitchModifierKey = this.groupPolicyFactory.Create(ClientRegistry, "DisplaySwitchModifierKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the display switch function key.
        /// </summary>
        public string DisplaySwitchFunctionKey
        {
            get
            {
                return (this.displaySwitchFunctionKey ?? (this.displaySwitchFunctionKey = this.groupPolicyFactory.Create(ClientRegistry, "DisplaySwitchFunctionKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the grab desktop modifier key.
        /// </summary>
        public string GrabDesktopModifierKey
        {
            get
            {
                return (this.grabDesktopModifierKey ?? (this.grabDesktopModifierKey = this.groupPolicyFactory.Create(ClientRegistry, "GrabDesktopModifierKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the second grab desktop modifier key.
        /// </summary>
        public string SecondGrabDesktopModifierKey
        {
            get
            {
                return (this.secondGrabDesktopModifierKey ?? (this.secondGrabDesktopModifierKey = this.groupPolicyFactory.Create(ClientRegistry, "SecondGrabDesktopModifierKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the grab desktop function key.
        /// </summary>
        public string GrabDesktopFunctionKey
        {
            get
            {
                // The registry value name is "GrabDesktopLetterKey", which differs from the
                // property name.
                return (this.grabDesktopFunctionKey ?? (this.grabDesktopFunctionKey = this.groupPolicyFactory.Create(ClientRegistry, "GrabDesktopLetterKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the ungrab modifier key.
        /// </summary>
        public string UngrabDesktopModifierKey
        {
            get
            {
                return (this.ungrabDesktopModifierKey ?? (this.ungrabDesktopModifierKey = this.groupPolicyFactory.Create(ClientRegistry, "UngrabDesktopModifierKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the second ungrab modifier key.
        /// </summary>
        public string SecondUngrabDesktopModifierKey
        {
            get
            {
                return (this.secondUngrabDesktopModifierKey ?? (this.secondUngrabDesktopModifierKey = this.groupPolicyFactory.Create(ClientRegistry, "SecondUngrabDesktopModifierKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for ungrab function key.
        /// </summary>
        public string UngrabDesktopFunctionKey
        {
            get
            {
                return (this.ungrabDesktopFunctionKey ?? (this.ungrabDesktopFunctionKey = this.groupPolicyFactory.Create(ClientRegistry, "UngrabDesktopFunctionKey", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the minimize behavior.  True to the regular taskbar, false to the system tray.
        /// </summary>
        public bool? MinimizeToTaskBar
        {
            get
            {
                return (this.minimizeToTaskBar ?? (this.minimizeToTaskBar = this.groupPolicyFactory.Create(ClientRegistry, "MinimizeToTaskBar", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for connecting Blast through a proxy.
        /// </summary>
        public bool? BlastConnectThroughProxy
        {
            get
            {
                return (this.blastConnectThroughProxy ?? (this.blastConnectThroughProxy = this.groupPolicyFactory.Create(ClientRegistry, "BlastConnectThroughProxy", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the display of the network state.
        /// </summary>
        public bool? DisableDisplayNetworkState
        {
            get
            {
                return (this.disableDisplayNetworkState ?? (this.disableDisplayNetworkState = this.groupPolicyFactory.Create(ClientRegistry, "DisableDisplayNetworkState", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the entitlement folder arrangement feature.
        /// </summary>
        public bool? DisableEntitlementFolderFeature
        {
            get
            {
                return (this.disableEntitlementFolderFeature ?? (this.disableEntitlementFolderFeature = this.groupPolicyFactory.Create(ClientRegistry, "DisableEntitlementFolderFeature", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing SSL proxy mode.
        /// </summary>
        public bool? AllowSSLProxy
        {
            get
            {
                // The registry value name is "AllowConnectionViaAnSslProxy".
                return (this.allowSSLProxy ?? (this.allowSSLProxy = this.groupPolicyFactory.Create(SecurityRegistry, "AllowConnectionViaAnSslProxy", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for the protocol connection certificate check.
        /// </summary>
        public ProtocolConnectionCertCheckMode? ProtocolCertCheckMode
        {
            get
            {
                // The integer is cast straight to the enum with no range check, so an out-of-range
                // registry value yields an undefined ProtocolConnectionCertCheckMode rather than
                // null.
                return (ProtocolConnectionCertCheckMode?)(this.protocolCertCheckMode ?? (this.protocolCertCheckMode =
                    this.groupPolicyFactory.Create(SecurityRegistry, "ProtocolConnectionCertCheckMode", RegScope.ALL))).GetValue<int>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing resolution and DPI synchronization.
        /// </summary>
        public bool? AllowResolutionDpiSync
        {
            get
            {
                return (this.allowResolutionDpiSync ?? (this.allowResolutionDpiSync = this.groupPolicyFactory.Create(ClientRegistry, "AllowResolutionDpiSync", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for user affinity.
        /// </summary>
        public bool? UserAffinity
        {
            get
            {
                // The registry value name is "ForceUserAffinity".
                return (this.userAffinity ?? (this.userAffinity = this.groupPolicyFactory.Create(ClientRegistry, "ForceUserAffinity", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for allowing fallback to NTLM from Kerberos.
        /// </summary>
        public bool? AllowFallBackToNTLM
        {
            get
            {
                // The AllowNTLMAuthentication policy object is shared with ServersAlwaysUseNTLM,
                // and whichever getter runs first creates it.
                if (this.allowNTLMAuth == null)
                {
                    this.allowNTLMAuth = this.groupPolicyFactory.Create(NTLMRegistry, "AllowNTLMAuthentication", RegScope.ALL);
                }

                // Only an explicit true passes this check. An unset value (null) is treated as
                // "NTLM not allowed", so the getter returns false rather than null.
                if (this.allowNTLMAuth.GetValue<bool>() == true)
                {
                    // 'AllowKerberosFallBackToNTLM' only exists if NTLM is allowed in the first place.
                    return (this.allowFallBackToNTLM ?? (this.allowFallBackToNTLM = this.groupPolicyFactory.Create(NTLMRegistry, "AllowKerberosFallBackToNTLM", RegScope.ALL))).GetValue<bool>();
                }

                // Returns a definite false, not null, whenever NTLM authentication is not
                // explicitly enabled, so callers cannot tell "unset" from "disabled" here.
                return false;
            }
        }

        /// <summary>
        /// Gets the policy for disabling Windows Hello for Business credentials for passwordless authentication
        /// </summary>
        public bool? DisableWindowsHelloForBusinessCredentials
        {
            get
            {
                return (this.disableWindowsHelloForBusinessCredentials ?? (this.disableWindowsHelloForBusinessCredentials = this.groupPolicyFactory.Create(SecurityRegistry, "DisableWindowsHelloForBusinessCredentials", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for indicating which servers must always get NTLM tokens
        /// </summary>
        public IEnumerable<string> ServersAlwaysUseNTLM
        {
            get
            {
                // Shares the cached AllowNTLMAuthentication policy object with
                // AllowFallBackToNTLM.
                if (this.allowNTLMAuth == null)
                {
                    this.allowNTLMAuth = this.groupPolicyFactory.Create(NTLMRegistry, "AllowNTLMAuthentication", RegScope.ALL);
                }

                // Unlike AllowFallBackToNTLM, this tests "!= false", so an unset (null)
                // AllowNTLMAuthentication still reads the server list. Only an explicit false
                // suppresses it.
                if (this.allowNTLMAuth.GetValue<bool>() != false)
                {
                    return (this.serversAlwaysUseNTLM ?? (this.serversAlwaysUseNTLM = this.groupPolicyFactory.Create(NTLMRegistry, "ServersAlwaysUseNTLM", RegScope.ALL))).GetValues<string>();
                }

                // Null here means NTLM was explicitly disabled, not that the list is empty.
                return null;
            }
        }

        /// <summary>
        /// Gets the policy for servers trusted for delegation.
        /// </summary>
        public IEnumerable<string> ServersTrustedForDelegation
        {
            get
            {
                // The registry value name is "BrokersTrustedForDelegation", under the Security key
                // rather than the NTLM key.
                return (this.serversTrustedForDelegation ?? (this.serversTrustedForDelegation = this.groupPolicyFactory.Create(SecurityRegistry, "BrokersTrustedForDelegation", RegScope.ALL))).GetValues<string>();
            }
        }

        /// <summary>
        /// Gets the policy for getting max number of numbered dump files allowed.
        /// </summary>
        public uint? GlobalMaxDumpCount
        {
            // May be null when unset. No default or range is applied here.
            get { return (this.globalMaxDumpCount ?? (this.globalMaxDumpCount = this.groupPolicyFactory.Create(DumpRegistry, "GlobalMaxDumpCount", RegScope.ALL))).GetValue<uint>(); }
        }

        /// <summary>
        /// Gets the policy for getting the dump type.
        /// </summary>
        public string GlobalDumpType
        {
            get { return (this.globalDumpType ?? (this.globalDumpType = this.groupPolicyFactory.Create(DumpRegistry, "GlobalDumpType", RegScope.ALL))).GetValue(); }
        }

        /// <summary>
        /// Gets the policy for certificate verification.
        /// </summary>
        public CertificateVerifyMode? CertificateVerification
        {
            get
            {
                // The registry integer is mapped explicitly rather than cast. Any value other than
                // 0, 1 or 2 yields null, the same result as an unset value.
                int? certificateCheckMode = (this.certificateVerification ?? (this.certificateVerification = this.groupPolicyFactory.Create(SecurityRegistry, "CertCheckMode", RegScope.ALL))).GetValue<int>();
                if (certificateCheckMode != null)
                {
                    switch (certificateCheckMode)
                    {
                        case 2:
                            return CertificateVerifyMode.Insecure;
                        case 0:
                            return CertificateVerifyMode.Valid;
                        case 1:
                            return CertificateVerifyMode.Warn;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the policy for enabling the damage overlays.
        /// </summary>
        public bool? EnableDamageOverlays
        {
            get { return (this.enableDamageOverlays ?? (this.enableDamageOverlays = this.groupPolicyFactory.Create(ClientRegistry, "EnableDamageOverlays", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling move driven host drag.
        /// </summary>
        public bool? EnableMoveDrivenHostDrag
        {
            get { return (this.enableMoveDrivenHostDrag ?? (this.enableMoveDrivenHostDrag = this.groupPolicyFactory.Create(ClientRegistry, "EnableMoveDrivenHostDrag", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling title bar host drag.
        /// </summary>
        public bool? EnableTitlebarHostDrag
        {
            get { return (this.enableTitlebarHostDrag ?? (this.enableTitlebarHostDrag = this.groupPolicyFactory.Create(ClientRegistry, "EnableTitlebarHostDrag", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling optimized window resizing.
        /// </summary>
        public bool? EnableOptimizedWindowResize
        {
            get { return (this.enableOptimizedWindowResize ?? (this.enableOptimizedWindowResize = this.groupPolicyFactory.Create(ClientRegistry, "EnableOptimizedWindowResize", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling notification area redirection.
        /// </summary>
        public bool? EnableNotificationAreaRedirection
        {
            get { return (this.enableNotificationAreaRedirection ?? (this.enableNotificationAreaRedirection = this.groupPolicyFactory.Create(ClientRegistry, "EnableNotificationAreaRedirection", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling aero peek.
        /// </summary>
        public bool? EnableAeroPeek
        {
            get { return (this.enableAeroPeek ?? (this.enableAeroPeek = this.groupPolicyFactory.Create(ClientRegistry, "EnableAeroPeek", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for forcing the floating language bar off.
        /// </summary>
        public bool? ForceFloatingLanguageBarOff
        {
            get { return (this.forceFloatingLanguageBarOff ?? (this.forceFloatingLanguageBarOff = this.groupPolicyFactory.Create(ClientRegistry, "ForceFloatingLanguageBarOff", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing messages over the MKS control.
        /// </summary>
        public bool? GHIMessagesOverMKSControl
        {
            get { return (this.ghiMessagesOverMKSControl ?? (this.ghiMessagesOverMKSControl = this.groupPolicyFactory.Create(ClientRegistry, "GHIMessagesOverMKSControl", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for always respecting top most window style.
        /// </summary>
        public bool? AlwaysRespectTopMostWindowStyle
        {
            get { return (this.alwaysRespectTopMostWindowStyle ?? (this.alwaysRespectTopMostWindowStyle = this.groupPolicyFactory.Create(ClientRegistry, "AlwaysRespectTopMostWindowStyle", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for refreshing desktop icons.
        /// </summary>
        public bool? RefreshDesktopIcons
        {
            get { return (this.refreshDesktopIcons ?? (this.refreshDesktopIcons = this.groupPolicyFactory.Create(ClientRegistry, "RefreshDesktopIcons", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing the conversion of normal windows into menus.
        /// </summary>
        public bool? AllowConvertNormalWindowToMenu
        {
            get { return (this.allowConvertNormalWindowToMenu ?? (this.allowConvertNormalWindowToMenu = this.groupPolicyFactory.Create(ClientRegistry, "AllowConvertNormalWindowToMenu", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling high quality taskbar icons.
        /// </summary>
        public bool? EnableHighQualityTaskbarIcons
        {
            get { return (this.enableHighQualityTaskbarIcons ?? (this.enableHighQualityTaskbarIcons = this.groupPolicyFactory.Create(ClientRegistry, "EnableHighQualityTaskbarIcons", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for the IP protocol usage.
        /// IpProtocolUsage	REG_SZ	IPv4-only, IPv6-only, IPv4-preferred, IPv6-preferred
        /// </summary>
        public string IpProtocolUsage
        {
            get
            {
                // Stored as REG_SZ in the HKLM scope. The text is returned as-is, without
                // checking it against the four documented values.
                return (this.ipProtocolUsage ?? (this.ipProtocolUsage = this.groupPolicyFactory.Create(ClientRegistry, "IpProtocolUsage", RegScope.HKLM))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for forcing unity paused.
        /// </summary>
        public bool? ForceUnityPaused
        {
            get { return (this.forceUnityPaused ?? (this.forceUnityPaused = this.groupPolicyFactory.Create(ClientRegistry, "ForceUnityPaused", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for forcing unity off.
        /// </summary>
        public bool? ForceUnityOff
        {
            get { return (this.forceUnityOff ?? (this.forceUnityOff = this.groupPolicyFactory.Create(ClientRegistry, "ForceUnityOff", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for the unity operation's wait time out.
        /// </summary>
        public uint? ForceUnityTimeout
        {
            // The registry value name carries a "Sec" suffix, so the value is in seconds. No
            // default is applied.
            get { return (this.forceUnityTimeout ?? (this.forceUnityTimeout = this.groupPolicyFactory.Create(ClientRegistry, "ForceUnityTimeoutSec", RegScope.ALL))).GetValue<uint>(); }
        }

        /// <summary>
        /// Gets the policy for enabling event based scrolling.
        /// </summary>
        public bool? EventBasedScrollingEnabled
        {
            get { return (this.eventBasedScrollingEnabled ?? (this.eventBasedScrollingEnabled = this.groupPolicyFactory.Create(ClientRegistry, "enableEventScroll", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling the soft keypad.
        /// </summary>
        public bool? EnableSoftKeypad
        {
            get { return (this.enableSoftKeypad ?? (this.enableSoftKeypad = this.groupPolicyFactory.Create(ClientRegistry, "enableSoftKeypad", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing various codecs for the Blast protocol.
        /// </summary>
        public bool? AllowClientBlastCodec
        {
            get { return (this.allowClientBlastCodec ?? (this.allowClientBlastCodec = this.groupPolicyFactory.Create(ClientRegistry, "allowClientBlastCodec", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing H264 (just luma part) codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientH264
        {
            get { return (this.allowClientH264 ?? (this.allowClientH264 = this.groupPolicyFactory.Create(ClientRegistry, "allowClientH264", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing H264 YUV444 (luma and chroma) codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientH264YUV444
        {
            get { return (this.allowClientH264YUV444 ?? (this.allowClientH264YUV444 = this.groupPolicyFactory.Create(ClientRegistry, "allowClientH264YUV444", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing HEVC (just luma part) codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientHEVC
        {
            get { return (this.allowClientHEVC ?? (this.allowClientHEVC = this.groupPolicyFactory.Create(ClientRegistry, "allowClientHEVC", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing HEVC YUV444 (luma and chroma) codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientHEVCYUV444
        {
            get { return (this.allowClientHEVCYUV444 ?? (this.allowClientHEVCYUV444 = this.groupPolicyFactory.Create(ClientRegistry, "allowClientHEVCYUV444", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing HDR codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientHDR
        {
            get { return (this.allowClientHDR ?? (this.allowClientHDR = this.groupPolicyFactory.Create(ClientRegistry, "allowClientHDR", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing AV1 codec for the Blast protocol.
        /// </summary>
        public bool? AllowClientAV1
        {
            get { return (this.allowClientAV1 ?? (this.allowClientAV1 = this.groupPolicyFactory.Create(ClientRegistry, "allowClientAV1", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for enabling window optimizations.
        /// </summary>
        public bool? EnableWindowOptimizations
        {
            get { return (this.enableWindowOptimizations ?? (this.enableWindowOptimizations = this.groupPolicyFactory.Create(ClientRegistry, "enableWindowOptimizations", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for checking the decoder's capabilities.
        /// </summary>
        public string DecodeCapsProbingMode
        {
            get
            {
                return (this.decodeCapsProbingMode ?? (this.decodeCapsProbingMode = this.groupPolicyFactory.Create(ClientRegistry, "DecodeCapsProbingMode", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for decoder caching.
        /// </summary>
        public uint DecoderImageCacheSize
        {
            get
            {
                // The value is stored in kilobytes and read from the HKLM scope, unlike most
                // settings here, which use ALL.
                uint? decoderCacheSize = (this.decoderImageCacheSize ?? (this.decoderImageCacheSize = this.groupPolicyFactory.Create(ClientRegistry, "DecoderImageCacheSizeKB", RegScope.HKLM))).GetValue<uint>();
                // When unset, falls back to 0x3e800 KB. 0x3e800 = 256000 KB, and 256000 / 1024 =
                // 250 MB. Any set value, including 0, is returned unchanged.
                if (decoderCacheSize == null)
                {
                    // 0x3e800 decimal 256000 kilobytes == 250 megabytes.
                    return 0x3e800;
                }

                return decoderCacheSize.Value;
            }
        }

        /// <summary>
        /// Gets the policy for the UDP version.
        /// </summary>
        public uint? UDPVersion
        {
            get
            {
                return (this.udpVersion ?? (this.udpVersion = this.groupPolicyFactory.Create(ClientRegistry, "UDPVersion", RegScope.ALL))).GetValue<uint>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling the client's MMR architecture.
        /// </summary>
        public bool? ClientEnableMMR
        {
            get
            {
                return (this.clientEnableMMR ?? (this.clientEnableMMR = this.groupPolicyFactory.Create(ClientRegistry, "EnableMMR", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling WebRTC redirection.
        /// </summary>
        public bool? EnableWebRTCRedirection
        {
            get
            {
                return (this.enableWebRTCRedirection ?? (this.enableWebRTCRedirection = this.groupPolicyFactory.Create(ClientRegistry, "EnableWebRTCRedirection", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling unauthenticated access.
        /// </summary>
        public bool? UnauthenticatedAccessEnabled
        {
            get
            {
                return (this.unauthenticatedAccessEnabled ?? (this.unauthenticatedAccessEnabled = this.groupPolicyFactory.Create(ClientRegistry, "UnauthenticatedAccessEnabled", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for specified which anonymous account to use.
        /// </summary>
        public string UnauthenticatedAccessAccount
        {
            get
            {
                return (this.unauthenticatedAccessAccount ?? (this.unauthenticatedAccessAccount = this.groupPolicyFactory.Create(ClientRegistry, "UnauthenticatedAccessAccount", RegScope.ALL))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for username label.
        /// </summary>
        public string UsernameLabel
        {
            get
            {
                // The authentication label settings are read from the HKCU scope, so they can
                // differ between Windows users on one machine.
                return (this.usernameLabel ?? (this.usernameLabel = this.groupPolicyFactory.Create(AuthLabelRegistry, "UsernameLabel", RegScope.HKCU))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for passcode label.
        /// </summary>
        public string PasscodeLabel
        {
            get
            {
                return (this.passcodeLabel ?? (this.passcodeLabel = this.groupPolicyFactory.Create(AuthLabelRegistry, "UserPasscodeLabel", RegScope.HKCU))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for authentication header.
        /// </summary>
        public string AuthHeader
        {
            get
            {
                return (this.authHeader ?? (this.authHeader = this.groupPolicyFactory.Create(AuthLabelRegistry, "AuthHeader", RegScope.HKCU))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for the application session reconnect behavior.
        /// The value is not case sensitive.
        /// </summary>
        public ApplicationReconnectBehavior? AppReconnectBehavior
        {
            get
            {
                // The registry string is parsed case-insensitively against
                // ApplicationReconnectBehavior member names.
                string reconnectBehavior = (this.appReconnectBehavior ?? (this.appReconnectBehavior = this.groupPolicyFactory.Create(ClientRegistry, "AppSessionReconnectBehavior", RegScope.ALL))).GetValue();
                // Enum.Parse throws for text that names no member, so a bad registry value
                // surfaces as an exception to the caller rather than null. Only an absent value
                // returns null.
                return reconnectBehavior == null ? null : (ApplicationReconnectBehavior?)Enum.Parse(typeof(ApplicationReconnectBehavior), reconnectBehavior, true);
            }
        }

        /// <summary>
        /// Gets the policy for the client behavior when all applications and desktop sessions on the same server connection have been closed.
        /// </summary>
        public AllSessionsDisconnectedBehavior? AllSessionsDisconnectedBehavior
        {
            get
            {
                // Same case-insensitive parse as AppReconnectBehavior. An unrecognized string
                // throws instead of returning null.
                string behavior = (this.allSessionsDisconnectedBehavior ?? (this.allSessionsDisconnectedBehavior = this.groupPolicyFactory.Create(ClientRegistry, "AllSessionsDisconnectedBehavior", RegScope.ALL))).GetValue();
                return behavior == null ? null : (AllSessionsDisconnectedBehavior?)Enum.Parse(typeof(AllSessionsDisconnectedBehavior), behavior, true);
            }
        }

        /// <summary>
        /// Gets the policy for client machine principal.
        /// </summary>
        public string ClientMachinePrincipal
        {
            get
            {
                // The registry value name is "MachinePrincipal", read from the HKLM scope.
                return (this.clientMachinePrincipal ?? (this.clientMachinePrincipal = this.groupPolicyFactory.Create(ClientRegistry, "MachinePrincipal", RegScope.HKLM))).GetValue();
            }
        }

        /// <summary>
        /// Gets the policy for connecting USB devices on startup.
        /// </summary>
        public bool? AutoConnectUsbOnStartup
        {
            get
            {
                return (this.usbConnectOnStartup ?? (this.usbConnectOnStartup = this.groupPolicyFactory.Create(ClientRegistry, "ConnectUSBOnStartup", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for connecting USB devices on insert.
        /// </summary>
        public bool? AutoConnectUsbOnInsert
        {
            get
            {
                return (this.usbConnectOnInsert ?? (this.usbConnectOnInsert = this.groupPolicyFactory.Create(ClientRegistry, "ConnectUSBOnInsert", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the client can provide USB redirection (policy set by installation).
        /// </summary>
        public bool? UsbRedirInstalled
        {
            get
            {
                // Read from the HKLM scope, where installation records whether USB redirection is
                // present.
                return (this.usbRedirInstalled ?? (this.usbRedirInstalled = this.groupPolicyFactory.Create(ClientRegistry, "USBInstalled", RegScope.HKLM))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling the client printer redirection.
        /// </summary>
        public bool? DisableVIP
        {
            // Lives under the PrintRedir key, the only setting read from there.
            get { return (this.disableVIP ?? (this.disableVIP = this.groupPolicyFactory.Create(VIPRegistry, "DisableClientPrinterRedir", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for disabling the server device redirection.
        /// </summary>
        public bool? DisableSDR
        {
            get { return (this.disableSDR ?? (this.disableSDR = this.groupPolicyFactory.Create(ClientRegistry, "DisableSDR", RegScope.HKLM))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp color depth.
        /// </summary>
        public int? RdpColorDepth
        {
            // All RDP settings below are read from the HKCU scope under the "RDP Settings" key, so
            // they can vary between Windows users.
            get { return (this.rdpColorDepth ?? (this.rdpColorDepth = this.groupPolicyFactory.Create(RdpSettingsRegistry, "ColorDepth", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp audio redirection mode.
        /// </summary>
        public int? RdpAudioRedirectionMode
        {
            get { return (this.rdpAudioRedirectionMode ?? (this.rdpAudioRedirectionMode = this.groupPolicyFactory.Create(RdpSettingsRegistry, "AudioRedirectionMode", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp keyboard hook mode.
        /// </summary>
        public int? RdpKeyboardHookMode
        {
            get { return (this.rdpKeyboardHookMode ?? (this.rdpKeyboardHookMode = this.groupPolicyFactory.Create(RdpSettingsRegistry, "KeyboardHookMode", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp bitmap cache size.
        /// </summary>
        public int? RdpBitmapCacheSize
        {
            get { return (this.rdpBitmapCacheSize ?? (this.rdpBitmapCacheSize = this.groupPolicyFactory.Create(RdpSettingsRegistry, "BitmapCacheSize", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp bitmap virtual cache size.
        /// </summary>
        public int? RdpBitmapVirtualCacheSize
        {
            get { return (this.rdpBitmapVirtualCacheSize ?? (this.rdpBitmapVirtualCacheSize = this.groupPolicyFactory.Create(RdpSettingsRegistry, "BitmapVirtualCacheSize", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp bitmap virtual cache size 16 bpp.
        /// </summary>
        public int? RdpBitmapVirtualCache16BppSize
        {
            get { return (this.rdpBitmapVirtualCache16BppSize ?? (this.rdpBitmapVirtualCache16BppSize = this.groupPolicyFactory.Create(RdpSettingsRegistry, "BitmapVirtualCache16BppSize", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp bitmap virtual cache size 24 bpp.
        /// </summary>
        public int? RdpBitmapVirtualCache24BppSize
        {
            get { return (this.rdpBitmapVirtualCache24BppSize ?? (this.rdpBitmapVirtualCache24BppSize = this.groupPolicyFactory.Create(RdpSettingsRegistry, "BitmapVirtualCache24BppSize", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets the policy for the client/server data for rdp bitmap virtual cache size 32 bpp.
        /// </summary>
        public int? RdpBitmapVirtualCache32BppSize
        {
            get { return (this.rdpBitmapVirtualCache32BppSize ?? (this.rdpBitmapVirtualCache32BppSize = this.groupPolicyFactory.Create(RdpSettingsRegistry, "BitmapVirtualCache32BppSize", RegScope.HKCU))).GetValue<int>(); }
        }

        /// <summary>
        /// Gets a value we can use to prevent display of system wallpaper.
        /// </summary>
        public bool? RdpDisableWallpaper
        {
            get { return (this.rdpDisableWallpaper ?? (this.rdpDisableWallpaper = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DisableWallpaper", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to prevent showing window contents while dragging.
        /// </summary>
        public bool? RdpDisableFullWindowDrag
        {
            get { return (this.rdpDisableFullWindowDrag ?? (this.rdpDisableFullWindowDrag = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DisableFullWindowDrag", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to prevent menu animations.
        /// </summary>
        public bool? RdpDisableMenuAnimations
        {
            get { return (this.rdpDisableMenuAnimations ?? (this.rdpDisableMenuAnimations = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DisableMenuAnimations", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to prevent theming.
        /// </summary>
        public bool? RdpDisableTheming
        {
            get { return (this.rdpDisableTheming ?? (this.rdpDisableTheming = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DisableTheming", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to enable enhanced graphics.
        /// </summary>
        public bool? RdpEnableEnhancedGraphics
        {
            get { return (this.rdpEnableEnhancedGraphics ?? (this.rdpEnableEnhancedGraphics = this.groupPolicyFactory.Create(RdpSettingsRegistry, "EnableEnhancedGraphics", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets availability of cursor shadow on the RDP server.
        /// </summary>
        public bool? RdpDisableCursorShadow
        {
            get { return (this.rdpDisableCursorShadow ?? (this.rdpDisableCursorShadow = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DisableCursorShadow", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirecting drives.
        /// </summary>
        public bool? RdpRedirectDrives
        {
            get { return (this.rdpRedirectDrives ?? (this.rdpRedirectDrives = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectDrives", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp audio redirection enable.
        /// </summary>
        public bool? RdpAudioRedirectionEnable
        {
            get { return (this.rdpAudioRedirectionEnable ?? (this.rdpAudioRedirectionEnable = this.groupPolicyFactory.Create(RdpSettingsRegistry, "AudioRedirectionEnable", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirecting printers.
        /// </summary>
        public bool? RdpRedirectPrinters
        {
            get { return (this.rdpRedirectPrinters ?? (this.rdpRedirectPrinters = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectPrinters", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirecting ports.
        /// </summary>
        public bool? RdpRedirectPorts
        {
            get { return (this.rdpRedirectPorts ?? (this.rdpRedirectPorts = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectPorts", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirecting smart cards.
        /// </summary>
        public bool? RdpRedirectSmartCards
        {
            get { return (this.rdpRedirectSmartCards ?? (this.rdpRedirectSmartCards = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectSmartCards", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirecting the clipboard.
        /// </summary>
        public bool? RdpRedirectClipboard
        {
            get { return (this.rdpRedirectClipboard ?? (this.rdpRedirectClipboard = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectClipboard", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp enable compression.
        /// </summary>
        public bool? RdpEnableCompression
        {
            get { return (this.rdpEnableCompression ?? (this.rdpEnableCompression = this.groupPolicyFactory.Create(RdpSettingsRegistry, "EnableCompression", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp shadow bitmap.
        /// </summary>
        public bool? RdpShadowBitmap
        {
            get { return (this.rdpShadowBitmap ?? (this.rdpShadowBitmap = this.groupPolicyFactory.Create(RdpSettingsRegistry, "ShadowBitmap", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp cache persistence active.
        /// </summary>
        public bool? RdpCachePersistenceActive
        {
            get { return (this.rdpCachePersistenceActive ?? (this.rdpCachePersistenceActive = this.groupPolicyFactory.Create(RdpSettingsRegistry, "CachePersistenceActive", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for client/server data for rdp redirect plug and play.
        /// </summary>
        public bool? RdpRedirectPlugAndPlayDevices
        {
            get { return (this.rdpRedirectPlugAndPlayDevices ?? (this.rdpRedirectPlugAndPlayDevices = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectPlugAndPlayDevices", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to smooth edges of fonts.
        /// </summary>
        public bool? RdpFontSmoothing
        {
            get { return (this.rdpFontSmoothing ?? (this.rdpFontSmoothing = this.groupPolicyFactory.Create(RdpSettingsRegistry, "FontSmoothing", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets a value we can use to enable desktop composition for remote users.
        /// </summary>
        public bool? RdpDesktopComposition
        {
            get { return (this.rdpDesktopComposition ?? (this.rdpDesktopComposition = this.groupPolicyFactory.Create(RdpSettingsRegistry, "DesktopComposition", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for allowing auto reconnect policy.
        /// </summary>
        public bool? RdpEnableAutoReconnect
        {
            get { return (this.rdpEnableAutoReconnect ?? (this.rdpEnableAutoReconnect = this.groupPolicyFactory.Create(RdpSettingsRegistry, "EnableAutoReconnect", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for redirecting audio capture.
        /// </summary>
        public bool? RdpRedirectAudioCapture
        {
            get
            {
                return (this.rdpRedirectAudioCapture ?? (this.rdpRedirectAudioCapture = this.groupPolicyFactory.Create(RdpSettingsRegistry, "RedirectAudioCapture", RegScope.HKCU))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enabling CredSSP support.
        /// </summary>
        public bool? RdpEnableCredSspSupport
        {
            get { return (this.rdpEnableCredSspSupport ?? (this.rdpEnableCredSspSupport = this.groupPolicyFactory.Create(RdpSettingsRegistry, "EnableCredSspSupport", RegScope.HKCU))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for 'DontDisplayLastUserName'.
        /// Do not display last user name in logon screen.
        /// </summary>
        public bool? DontDisplayLastUserName
        {
            // Read from the Windows system policy key rather than the client key.
            get { return (this.dontDisplayLastUserName ?? (this.dontDisplayLastUserName = this.groupPolicyFactory.Create(WindowsPolicyRegistry, "DontDisplayLastUserName", RegScope.HKLM))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for 'BENITServerConnectionMode'.
        /// </summary>
        public string BENITServerConnectionMode
        {
            get { return (this.benitServerConnectionMode ?? (this.benitServerConnectionMode = this.groupPolicyFactory.Create(ClientRegistry, "BENITServerConnectionMode", RegScope.ALL))).GetValue(); }
        }

        /// <summary>
        /// Gets the policy for 'TunnelProxyBypassList'.
        /// </summary>
        public string TunnelProxyBypassList
        {
            // The registry value name is "TunnelProxyBypass", read from the HKLM scope. The raw
            // string is returned without parsing.
            get { return (this.tunnelProxyBypassList ?? (this.tunnelProxyBypassList = this.groupPolicyFactory.Create(ClientRegistry, "TunnelProxyBypass", RegScope.HKLM))).GetValue(); }
        }

        /// <summary>
        /// Gets the policy for 'MouseMoveMaxLatencyMsec'.
        /// Specifies the maximum desired latency of MouseMove events.
        /// </summary>
        public uint MouseMoveMaxLatencyMsec
        {
            get
            {
                // A value outside 0..50 ms, or an unset value, becomes 0, which is treated as
                // "feature disabled".
                var mouseMoveMaxLatencyMsec = (this.mouseMoveMaxLatencyMsec ?? (this.mouseMoveMaxLatencyMsec = this.groupPolicyFactory.Create(ClientRegistry, "MouseMoveMaxLatencyMsec", RegScope.HKLM))).GetValue<uint>();

                if (!mouseMoveMaxLatencyMsec.HasValue)
                    return 0; // default value (feature disabled)

                // The lower-bound test always passes because the value is a uint and MIN is 0.
                // Only the 50 ms upper bound actually rejects values. For example, 30 returns 30
                // and 51 returns 0.
                if (mouseMoveMaxLatencyMsec >= MIN_MOUSE_MOVE_MAX_LATENCY_MSEC &&
                    mouseMoveMaxLatencyMsec <= MAX_MOUSE_MOVE_MAX_LATENCY_MSEC)
                {
                    return mouseMoveMaxLatencyMsec.Value;
                }

                return 0; // default value (feature disabled)
            }
        }

        /// <summary>
        /// Gets the policy for allowing split MKS window
        /// </summary>
        public bool? AllowSplitMKSWindow
        {
            get
            {
                return (this.allowSplitMKSWindow ?? (this.allowSplitMKSWindow = this.groupPolicyFactory.Create(ClientRegistry, "AllowSplitMKSWindow", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for 'DeniedMacAddressList'
        /// </summary>
        public string[] DeniedMacAddressList
        {
            get
            {
                // Read as a multi-string value. An empty list, null or duplicate entries are
                // passed through exactly as GetMultiStringValue returns them.
                return (this.deniedMacAddressList ?? (this.deniedMacAddressList = this.groupPolicyFactory.Create(ClientRegistry, "DeniedMacAddressList", RegScope.ALL))).GetMultiStringValue();
            }
        }

        /// <summary>
        /// Gets the policy for 'BENITTcpConnectCount'.
        /// </summary>
        public uint BENITTcpConnectCount
        {
            get
            {
                // The result is always in 1..20. An unset value or any value outside the range
                // falls back to the default of 1. For example, 0 → 1, 5 → 5, 21 → 1.
                uint? value = (this.benitTcpConnectCount ?? (this.benitTcpConnectCount = this.groupPolicyFactory.Create(ClientRegistry, "BENITTcpConnectCount", RegScope.ALL))).GetValue<uint>();
                // An unset value takes the default before the range check, so the default itself
                // must stay within MIN..MAX.
                uint benitTcpConnectCount = value ?? BENIT_DEFAULT_TCP_CONNECT_COUNT;

                // An out-of-range value is replaced by the default rather than clamped to the
                // nearest limit, so 25 gives 1, not 20.
                if ((benitTcpConnectCount < BENIT_MIN_TCP_CONNECTCOUNT) || (benitTcpConnectCount > BENIT_MAX_TCP_CONNECTCOUNT))
                {
                    return BENIT_DEFAULT_TCP_CONNECT_COUNT;
                }

                return benitTcpConnectCount;
            }
        }

        /// <summary>
        /// Gets the policy for 'BENITUdpSendCount'.
        /// </summary>
        public uint BENITUdpSendCount
        {
            get
            {
                // The result is always in 0..20. An unset or too-large value gives the default of
                // 0. For example, 7 → 7, 30 → 0.
                uint? value = (this.benitUdpSendCount ?? (this.benitUdpSendCount = this.groupPolicyFactory.Create(ClientRegistry, "BENITUdpSendCount", RegScope.ALL))).GetValue<uint>();
                uint benitUdpSendCount = value ?? BENIT_DEFAULT_UDP_SEND_COUNT;

                // The "< MIN" test can never be true because MIN is 0 for an unsigned value. Only
                // values above 20 fall back to the default.
                if ((benitUdpSendCount < BENIT_MIN_UDP_SENDCOUNT) || (benitUdpSendCount > BENIT_MAX_UDP_SENDCOUNT))
                {
                    return BENIT_DEFAULT_UDP_SEND_COUNT;
                }

                return benitUdpSendCount;
            }
        }

        /// <summary>
        /// Gets the policy for allowing data sharing.
        /// </summary>
        public bool? AllowDataSharing
        {
            get
            {
                return (this.allowDataSharing ?? (this.allowDataSharing = this.groupPolicyFactory.Create(ClientRegistry, "AllowDataSharing", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for restriction of client passing machine domain name in authentication request as login context.
        /// </summary>
        public bool? ClientInfoSkipMachineDN
        {
            get
            {
                return (this.clientInfoSkipMachineDN ?? (this.clientInfoSkipMachineDN = this.groupPolicyFactory.Create(ClientRegistry, "ClientInfoSkipMachineDN", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for enforcing ECDH key exchange.
        /// </summary>
        public bool? EnforceECDH
        {
            get
            {
                return (this.enforceECDH ?? (this.enforceECDH = this.groupPolicyFactory.Create(ClientRegistry, "EnforceECDH", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for disabling PCoIP audio buffering.
        /// </summary>
        public bool? CanDisableAVBuffering
        {
            get
            {
                // The result is never null despite the bool? type. It is false only when
                // "DisableBufferWithoutAudio" appears in the disabled-features list.
                return !IsFeatureDisabled(Features.DisableBufferWithoutAudio);
            }
        }

        /// <summary>
        /// Gets the policy for enabling or disabling USB redirection.
        /// </summary>
        public bool? UsbVirtualChannelEnabled
        {
            get
            {
                // Reads with a fallback of true, so an unset value is treated as enabled. A new
                // policy object is created on every access because nothing is cached.
                return this.groupPolicyFactory.Create(ClientRegistry, "EnableUsbVirtualChannelOnClient", RegScope.ALL).GetValue<bool>(true);
            }
        }

        /// <summary>
        /// Gets the policy for forcing 'Do not retain passwords' option to be checked and hiding the check box from Log In dialog.
        /// </summary>
        public bool? ForcePrivateMode
        {
            get
            {
                // Created on every access rather than cached.
                return this.groupPolicyFactory.Create(SecurityRegistry, "ForcePrivateMode", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Splits the raw "DisabledFeatures" string on ';' into entries. Returns null when the
        /// value is absent, which callers must handle. Entries are not trimmed and empty entries
        /// are kept, so "A; B" yields "A" and " B", and " B" will not match "B".
        /// </summary>
        private IList<string> DisabledFeatures
        {
            get
            {
                string disabledFeatures = (this.disabledFeatures ?? (this.disabledFeatures = this.groupPolicyFactory.Create(ClientRegistry, "DisabledFeatures", RegScope.ALL))).GetValue();

                if (disabledFeatures == null)
                {
                    return null;
                }

                return disabledFeatures.Split(";").ToList();
            }
        }

        /// <summary>
        /// Gets whether a particular feature is disabled.
        /// </summary>
        /// <param name="feature">Name of feature</param>
        /// <returns>True if feature is disabled</returns>
        public bool IsFeatureDisabled(Features feature)
        {
            // Names must match a Features member name exactly and case-sensitively, because
            // List<string>.Contains uses ordinal comparison. A missing "DisabledFeatures" value
            // means nothing is disabled.
            return this.DisabledFeatures?.Contains(feature.ToString()) ?? false;
        }

        /// <summary>
        /// Gets the policy for single auto connect.
        /// </summary>
        public bool? SingleAutoConnect
        {
            get { return (this.singleAutoConnect ?? (this.singleAutoConnect = this.groupPolicyFactory.Create(ClientRegistry, "SingleAutoConnect", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for specifying additional virtual channels that are allowed.
        /// </summary>
        public string VirtualChannelDLLs
        {
            get { return (this.virtualChannelDLLs ?? (this.virtualChannelDLLs = this.groupPolicyFactory.Create(ClientRegistry, "VirtualChannelDLLs", RegScope.ALL))).GetValue(); }
        }

        /// <summary>
        /// Gets the policy for hiding the Restart Desktop option in the Desktop context menu.
        /// </summary>
        public bool? HideRestartDesktopInDesktopContextMenu
        {
            get
            {
                return (this.hideRestartDesktopDesktopContext ?? (this.hideRestartDesktopDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideRestartDesktopDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Reset Desktop option in the Desktop context menu.
        /// </summary>
        public bool? HideResetDesktopInDesktopContextMenu
        {
            get
            {
                return (this.hideResetDesktopDesktopContext ?? (this.hideResetDesktopDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideResetDesktopDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Display Protocol option in the Desktop context menu.
        /// </summary>
        public bool? HideDisplayInDesktopContextMenu
        {
            get
            {
                return (this.hideDisplayDesktopContext ?? (this.hideDisplayDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideDisplayDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Settings option in the Desktop context menu.
        /// </summary>
        public bool? HideSettingsInDesktopContextMenu
        {
            get
            {
                return (this.hideSettingsDesktopContext ?? (this.hideSettingsDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideSettingsDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Create Shortcut to Desktop option in the Desktop context menu.
        /// </summary>
        public bool? HideCreateShortcutToDesktopInDesktopContextMenu
        {
            get
            {
                return (this.hideCreateShortcutToDesktopDesktopContext ?? (this.hideCreateShortcutToDesktopDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideCreateShortcutToDesktopDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Add to Start Menu option in the Desktop context menu.
        /// </summary>
        public bool? HideAddToStartMenuInDesktopContextMenu
        {
            get
            {
                return (this.hideAddToStartMenuDesktopContext ?? (this.hideAddToStartMenuDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideAddToStartMenuDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Mark As Favourite option in the Desktop context menu.
        /// </summary>
        public bool? HideMarkAsFavoriteInDesktopContextMenu
        {
            get
            {
                return (this.hideMarkAsFavoriteDesktopContext ?? (this.hideMarkAsFavoriteDesktopContext = this.groupPolicyFactory.Create(ClientRegistry, "HideMarkAsFavoriteDesktopContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Settings option in the Application context menu.
        /// </summary>
        public bool? HideSettingsInAppContextMenu
        {
            get
            {
                return (this.hideSettingsAppContext ?? (this.hideSettingsAppContext = this.groupPolicyFactory.Create(ClientRegistry, "HideSettingsAppContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Create Shortcut to Desktop option in the Application context menu.
        /// </summary>
        public bool? HideCreateShortcutToDesktopInAppContextMenu
        {
            get
            {
                return (this.hideCreateShortcutToDesktopAppContext ?? (this.hideCreateShortcutToDesktopAppContext = this.groupPolicyFactory.Create(ClientRegistry, "HideCreateShortcutToDesktopAppContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Add to Start Menu option in the Application context menu.
        /// </summary>
        public bool? HideAddToStartMenuInAppContextMenu
        {
            get
            {
                return (this.hideAddToStartMenuAppContext ?? (this.hideAddToStartMenuAppContext = this.groupPolicyFactory.Create(ClientRegistry, "HideAddToStartMenuAppContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Mark As Favourite option in the Application context menu.
        /// </summary>
        public bool? HideMarkAsFavoriteInAppContextMenu
        {
            get
            {
                return (this.hideMarkAsFavoriteAppContext ?? (this.hideMarkAsFavoriteAppContext = this.groupPolicyFactory.Create(ClientRegistry, "HideMarkAsFavoriteAppContext", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Favorites option in the Toolbar.
        /// </summary>
        public bool? HideFavoriteInToolbar
        {
            get
            {
                // The registry value name is plural ("HideFavoritesToolbar") while the field and
                // property names are singular.
                return (this.hideFavoriteToolbar ?? (this.hideFavoriteToolbar = this.groupPolicyFactory.Create(ClientRegistry, "HideFavoritesToolbar", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Settings option in the Toolbar.
        /// </summary>
        public bool? HideSettingsInToolbar
        {
            get
            {
                return (this.hideSettingsToolbar ?? (this.hideSettingsToolbar = this.groupPolicyFactory.Create(ClientRegistry, "HideSettingsToolbar", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Settings option in the Notification Area Menu.
        /// </summary>
        public bool? HideSettingsInNotificationMenu
        {
            get
            {
                return (this.hideSettingsNotificationMenu ?? (this.hideSettingsNotificationMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideSettingsNotificationMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Help option in the Toolbar Desktop Menu.
        /// </summary>
        public bool? HideHelpInDesktopToolbarMenu
        {
            get
            {
                return (this.hideHelpDesktopMenu ?? (this.hideHelpDesktopMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideHelpDesktopMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Settings option in the Toolbar Desktop Menu.
        /// </summary>
        public bool? HideSettingsInDesktopToolbarMenu
        {
            get
            {
                return (this.hideSettingsDesktopMenu ?? (this.hideSettingsDesktopMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideSettingsDesktopMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Reset Desktop option in the Toolbar Desktop Menu.
        /// </summary>
        public bool? HideResetDesktopInDesktopToolbarMenu
        {
            get
            {
                return (this.hideResetDesktopDesktopMenu ?? (this.hideResetDesktopDesktopMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideResetDesktopDesktopMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Restart Desktop option in the Toolbar Desktop Menu.
        /// </summary>
        public bool? HideRestartDesktopInDesktopToolbarMenu
        {
            get
            {
                return (this.hideRestartDesktopDesktopMenu ?? (this.hideRestartDesktopDesktopMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideRestartDesktopDesktopMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for hiding the Connect USB Device option in the Toolbar Desktop Menu.
        /// </summary>
        public bool? HideConnectUsbDeviceInDesktopToolbarMenu
        {
            get
            {
                // The registry value name uses "USB" in upper case.
                return (this.hideConnectUsbDeviceDesktopMenu ?? (this.hideConnectUsbDeviceDesktopMenu = this.groupPolicyFactory.Create(ClientRegistry, "HideConnectUSBDeviceDesktopMenu", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for showing the bluetooth icon.
        /// </summary>
        public bool? ShowBluetoothIcon
        {
            get
            {
                return (this.showBluetoothIcon ?? (this.showBluetoothIcon = this.groupPolicyFactory.Create(ClientRegistry, "ShowBluetoothIcon", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets whether login screen longevity is enabled.
        /// </summary>
        public bool LoginScreenLongevityEnabled
        {
            get
            {
                // Login screen longevity is on unless "LoginScreenLongevity" is listed in
                // DisabledFeatures. An absent list also counts as enabled.
                return !IsFeatureDisabled(Features.LoginScreenLongevity);
            }
        }

        /// <summary>
        /// Gets the policy for non-interactive mode.
        /// </summary>
        public bool? NonInteractiveEnabled
        {
            get { return (this.nonInteractiveEnabled ?? (this.nonInteractiveEnabled = this.groupPolicyFactory.Create(ClientRegistry, "NonInteractive", RegScope.ALL))).GetValue<bool>(); }
        }

        /// <summary>
        /// Gets the policy for 'BlastCloseTimeoutMsec'
        /// </summary>
        public uint BlastCloseTimeoutMsec
        {
            get
            {
                // The result is always in 0..60000 ms. An unset or too-large value gives 2000 ms.
                // For example, 5000 → 5000 and 70000 → 2000.
                var blastCloseTimeoutMsec = (this.blastCloseTimeoutMsec ?? (this.blastCloseTimeoutMsec = this.groupPolicyFactory.Create(ClientRegistry, "BlastCloseTimeoutMsec", RegScope.ALL))).GetValue<uint>();

                if (!blastCloseTimeoutMsec.HasValue)
                    return DEFAULT_BLAST_CLOSE_TIMEOUT_MSEC;

                // The lower bound is 0 on a uint, so only the 60000 ms ceiling can reject a value.
                // An explicit 0 is accepted and returned as 0.
                if (blastCloseTimeoutMsec >= MIN_BLAST_CLOSE_TIMEOUT_MSEC &&
                    blastCloseTimeoutMsec <= MAX_BLAST_CLOSE_TIMEOUT_MSEC)
                {
                    return blastCloseTimeoutMsec.Value;
                }

                return DEFAULT_BLAST_CLOSE_TIMEOUT_MSEC;
            }
        }

        /// <summary>
        /// Gets the policy for 'BlockMultipleInstances', if the client should block multiple instances from starting.
        /// </summary>
        public bool? BlockMultipleInstances
        {
            get
            {
                // Created on every access rather than cached.
                return this.groupPolicyFactory.Create(ClientRegistry, "BlockMultipleInstances", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for 'EnableHWAcceleration'
        /// </summary>
        public bool? EnableHWAcceleration
        {
            get
            {
                // Created on every access rather than cached.
                return this.groupPolicyFactory.Create(ClientRegistry, "EnableHWAcceleration", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for 'EnableRichVisualExperience'
        /// </summary>
        public bool? EnableRichVisualExperience
        {
            get
            {
                // Created on every access rather than cached.
                return this.groupPolicyFactory.Create(ClientRegistry, "EnableRichVisualExperience", RegScope.ALL).GetValue<bool>();
            }
        }

        /// <summary>
        /// Returns if whether the device is in tablet mode or desktop mode.
        /// Returns true when tablet mode, false when desktop mode.
        /// </summary>
        public bool TabletMode
        {
            // Not cached, so each access reflects the current registry value as the mode changes.
            get
            {
                // Reads the shell's TabletMode value from the HKCU scope. "== true" collapses both
                // null and false to false, so an unset value means desktop mode.
                return this.groupPolicyFactory.Create(@"Microsoft\Windows\CurrentVersion\ImmersiveShell", "TabletMode", RegScope.HKCU).GetValue<bool>() == true;
            }
        }

        /// <summary>
        /// Gets the policy for 'RunCodeAsSystem'.
        /// </summary>
        public bool? RunCodeAsSystem
        {
            get
            {
                return (this.runCodeAsSystem ?? (this.runCodeAsSystem = this.groupPolicyFactory.Create(ClientRegistry, "RunCodeAsSystem", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for the proxy failover ping timeout (in seconds).
        /// </summary>
        public uint ProxyFailoverPingTimeoutSec
        {
            get
            {
                // The value is read with a fallback argument of 0, and .Value is taken directly,
                // so this relies on GetValue<uint>(0) never returning null.
                return (this.proxyFailoverPingTimeoutSec ?? (this.proxyFailoverPingTimeoutSec = this.groupPolicyFactory.Create(ClientRegistry, "ProxyFailoverPingTimeoutSec", RegScope.ALL))).GetValue<uint>(0).Value;
            }
        }

        /// <summary>
        /// Gets the policy for hiding client idle timeout messages
        /// </summary>
        public bool? DisableClientIdleTimeOutMessage
        {
            get
            {
                return (this.disableClientIdleTimeOutMessage ?? (this.disableClientIdleTimeOutMessage = this.groupPolicyFactory.Create(ClientRegistry, "DisableClientIdleTimeOutMessage", RegScope.ALL))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Gets the policy for showing the reveal password button.
        /// </summary>
        public bool? EnablePasswordReveal
        {
            get
            {
                // Read from the HKCU scope, unlike the other Security settings, which use ALL.
                return (this.enablePasswordReveal ?? (this.enablePasswordReveal = this.groupPolicyFactory.Create(SecurityRegistry, "EnablePasswordReveal", RegScope.HKCU))).GetValue<bool>();
            }
        }

        /// <summary>
        /// Initializes a new instance of the GroupPolicies class.
        /// </summary>
        /// <param name="groupPolicyFactory">Group policy factory</param>
        public GroupPolicies(IGroupPolicyFactory groupPolicyFactory)
        {
            // The factory is stored unchecked. A null factory only fails on the first property
            // access.
            this.groupPolicyFactory = groupPolicyFactory;
        }
    }
}

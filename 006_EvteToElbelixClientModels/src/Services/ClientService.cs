/*
 * Configures the SDK client from group policies, user preferences and log settings, then exposes
 * SDK values to the app. Initialize drives the sequence. It wires SDK logging into the app's
 * logger factory, copies policy values onto the client, applies TLS and remote display settings,
 * and calls the SDK Init. Only after a successful Init does it set icons, window behaviour flags,
 * add-in options and the partner shutdown handler. A set policy value overrides the SDK's current
 * value and the user's preference. An unset one either leaves the SDK value alone or falls back to
 * a preference or fixed default. Uninitialize shuts down the client and then its logger.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Microsoft.Win32;
using Prism.Events;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using System.Reflection;
using System.IO;
using System.Linq;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.Models.Services
{
    public class ClientService : IClientService
    {
        private readonly IApplication app;

        private readonly IElbelixClient sdkClient;

        private readonly IElbelixLogger sdkLogger;

        private readonly ILoggerFactory loggerFactory;

        private readonly IEventAggregator eventAggregator;

        private readonly IGroupPolicies groupPolicies;

        private readonly ILogConfig logConfig;

        private readonly IPreference preference;

        private readonly ILogger logger;

        private readonly IStringLocalizer localizer;

        private readonly IRegistryService regService;

        /// <summary>
        /// Write-only: the handle goes straight to the SDK as its host window and is not kept in
        /// this class.
        /// </summary>
        public nint MainWindowHandle { set { sdkClient.HostWindowHandle = value; } }

        /// <summary>
        /// Caches one ILogger per SDK log domain, so the factory is asked only once per domain; it
        /// is filled lazily by the callback in SetupLogger.
        /// </summary>
        private readonly Dictionary<string, ILogger> loggers = new Dictionary<string, ILogger>();

        private readonly string docsDomain = "https://docs.vendor.example";

        public ClientService(IApplication app, IElbelixClient sdkClient, IElbelixLogger sdkLogger,
        ILoggerFactory loggerFactory, IEventAggregator eventAggregator, IStringLocalizer localizer, IGroupPolicies groupPolicies, ILogConfig logConfig, IRegistryService regService)
        {
            this.app = app;
            this.sdkClient = sdkClient;
            this.sdkLogger = sdkLogger;
            this.loggerFactory = loggerFactory;
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
            this.logConfig = logConfig;
            // The preference object and the class logger are fetched from app once, at
            // construction.
            this.preference = app.Preference;
            this.logger = app.GetLogger<ClientService>();
            this.localizer = localizer;
            this.regService = regService;

        }

        /// <summary>
        /// Copies window integration policies to the SDK. Each nullable policy is applied only when
        /// set, so an unset one leaves the SDK's current value. Initialize calls this only after
        /// SDK Init succeeds.
        /// </summary>
        private void SetCuiFeatureFlags()
        {
            if (groupPolicies.EnableDamageOverlays != null)
            {
                sdkClient.EnableDamageOverlays = groupPolicies.EnableDamageOverlays.Value;
            }

            if (groupPolicies.EnableMoveDrivenHostDrag != null)
            {
                sdkClient.EnableMoveDrivenHostDrag = groupPolicies.EnableMoveDrivenHostDrag.Value;
            }

            if (groupPolicies.EnableTitlebarHostDrag != null)
            {
                sdkClient.EnableTitlebarHostDrag = groupPolicies.EnableTitlebarHostDrag.Value;
            }

            if (groupPolicies.EnableOptimizedWindowResize != null)
            {
                sdkClient.EnableOptimizedWindowResize = groupPolicies.EnableOptimizedWindowResize.Value;
            }

            if (groupPolicies.EnableNotificationAreaRedirection != null)
            {
                sdkClient.EnableNotificationAreaRedirection = groupPolicies.EnableNotificationAreaRedirection.Value;
            }

            if (groupPolicies.EnableAeroPeek != null)
            {
                sdkClient.EnableAeroPeek = groupPolicies.EnableAeroPeek.Value;
            }

            if (groupPolicies.ForceFloatingLanguageBarOff != null)
            {
                sdkClient.ForceFloatingLanguageBarOff = groupPolicies.ForceFloatingLanguageBarOff.Value;
            }
            if (groupPolicies.GHIMessagesOverMKSControl != null)
            {
                sdkClient.GHIMessagesOverMKSControl = groupPolicies.GHIMessagesOverMKSControl.Value;
            }
            if (groupPolicies.AlwaysRespectTopMostWindowStyle != null)
            {
                sdkClient.AlwaysRespectTopMostWindowStyle = groupPolicies.AlwaysRespectTopMostWindowStyle.Value;
            }

            if (groupPolicies.RefreshDesktopIcons != null)
            {
                sdkClient.RefreshDesktopIcons = groupPolicies.RefreshDesktopIcons.Value;
            }

            if (groupPolicies.AllowConvertNormalWindowToMenu != null)
            {
                sdkClient.AllowConvertNormalWindowToMenu = groupPolicies.AllowConvertNormalWindowToMenu.Value;
            }

            if (groupPolicies.EnableHighQualityTaskbarIcons != null)
            {
                sdkClient.EnableHighQualityTaskbarIcons = groupPolicies.EnableHighQualityTaskbarIcons.Value;
            }

            // Printer redirection is the one flag always written here: it is enabled unless
            // DisableVIP is explicitly true, so null counts as not disabled.
            sdkClient.PrinterRedirEnabled = !(groupPolicies.DisableVIP ?? false);
        }

        /// <summary>
        /// Applies remote display and codec settings before SDK Init. For codec and proxy switches
        /// a set policy wins, otherwise the user's preference is used; for example, AllowClientH264
        /// null with BlastAllowH264 false gives false.
        /// </summary>
        private void SetRmksProperties()
        {
            if (groupPolicies.EventBasedScrollingEnabled != null)
            {
                sdkClient.EventBasedScrollingEnabled = groupPolicies.EventBasedScrollingEnabled.Value;
            }
            if (groupPolicies.EnableSoftKeypad != null)
            {
                sdkClient.EnableSoftKeypad = groupPolicies.EnableSoftKeypad.Value;
            }

            if (groupPolicies.EnableWindowOptimizations != null)
            {
                // The SDK takes this option as the text TRUE or FALSE rather than as a bool.
                sdkClient.EnableWindowOptimizations = groupPolicies.EnableWindowOptimizations.Value ? "TRUE" : "FALSE";
            }

            sdkClient.MouseMoveMaxLatencyMsec = groupPolicies.MouseMoveMaxLatencyMsec;
            // Only an explicit false disables split windows; null or true allows them.
            sdkClient.AllowSplitMKSWindow = !(groupPolicies.AllowSplitMKSWindow == false);
            sdkClient.AllowClientBlastCodec = groupPolicies.AllowClientBlastCodec ?? preference.BlastAllowBlastCodec;
            sdkClient.AllowClientH264 = groupPolicies.AllowClientH264 ?? preference.BlastAllowH264;
            sdkClient.AllowClientH264YUV444 = groupPolicies.AllowClientH264YUV444 ?? preference.BlastAllowH264YUV444;
            sdkClient.AllowClientHEVC = groupPolicies.AllowClientHEVC ?? preference.BlastAllowHEVC;
            sdkClient.AllowClientHEVCYUV444 = groupPolicies.AllowClientHEVCYUV444 ?? preference.BlastAllowHEVCYUV444;
            sdkClient.AllowClientHDR = groupPolicies.AllowClientHDR ?? preference.BlastAllowHDR;
            sdkClient.AllowClientAV1 = groupPolicies.AllowClientAV1 ?? preference.BlastAllowAV1;
            sdkClient.DecodeCapsProbingMode = groupPolicies.DecodeCapsProbingMode;
            sdkClient.DecoderImageCacheSize = groupPolicies.DecoderImageCacheSize;
            sdkClient.BlastAllowProxy = groupPolicies.BlastConnectThroughProxy ?? preference.BlastThroughProxy;
            sdkClient.BlastCloseTimeoutMsec = groupPolicies.BlastCloseTimeoutMsec;
        }

        /// <summary>
        /// Derives TLS versions, cipher lists and certificate checking. It reads
        /// sdkClient.EnableFIPSMode, so Initialize must set FIPS mode before calling it.
        /// </summary>
        private void SetSSLProperties()
        {
            if (groupPolicies.IgnoreRevocation != null)
            {
                sdkClient.DisableOnlineRevocationCheck = groupPolicies.IgnoreRevocation.Value;
            }

            if (groupPolicies.StrictCertRevocationCheck != null)
            {
                sdkClient.StrictCertRevocationCheck = groupPolicies.StrictCertRevocationCheck.Value;
            }

            // Declared outside the branch so the FIPS block can tell whether the policy supplied a
            // cipher string; it stays empty when TLS 1.1 and 1.2 are turned off.
            string? cipherString = "";
            // Null counts as enabled; only an explicit false turns TLS 1.1 and 1.2 off. If the
            // cipher list does not parse, the version flags keep the SDK's current values.
            if (!(groupPolicies.EnableTLSv11TLSv12 == false))
            {
                if (SSLCipherListExtension.ParseSSLCipherList(groupPolicies.SSLCipherList, out var tlsv11, out var tlsv12, out cipherString))
                {
                    sdkClient.TLSv1_1Disabled = !tlsv11;
                    sdkClient.TLSv1_2Disabled = !tlsv12;
                    if (!String.IsNullOrEmpty(cipherString))
                    {
                        sdkClient.CipherString = cipherString;
                    }
                }
            }
            else
            {
                sdkClient.TLSv1_1Disabled = true;
                sdkClient.TLSv1_2Disabled = true;
            }

            // With only TLS 1.1 on, TLS 1.3 needs an explicit true; otherwise it stays on unless
            // the policy is explicitly false. For example, 1.1 on, 1.2 off and EnableTLSv13 null
            // gives 1.3 off.
            if (!sdkClient.TLSv1_1Disabled && sdkClient.TLSv1_2Disabled)
            {
                sdkClient.TLSv1_3Disabled = !(groupPolicies.EnableTLSv13 == true);
            }
            else
            {
                sdkClient.TLSv1_3Disabled = groupPolicies.EnableTLSv13 == false;
            }

            // TLS 1.3 cipher suites are passed only while TLS 1.3 remains enabled.
            if (!sdkClient.TLSv1_3Disabled && !String.IsNullOrEmpty(groupPolicies.SSLCipherSuites))
            {
                sdkClient.CipherSuites = groupPolicies.SSLCipherSuites;
            }

            if (!String.IsNullOrWhiteSpace(groupPolicies.SSLSignatureAlgorithms))
            {
                sdkClient.SSLSignatureAlgorithms = groupPolicies.SSLSignatureAlgorithms;
            }

            if (!String.IsNullOrWhiteSpace(groupPolicies.SSLSupportedGroups))
            {
                sdkClient.SSLSupportedGroups = groupPolicies.SSLSupportedGroups;
            }

            // Policy overrides the user's preference here; FIPS mode replaces either with Valid
            // below.
            CertificateVerifyMode verifyMode = groupPolicies.CertificateVerification ?? preference.CertificateVerification;
            // Setup FIPS mode as group policy configures.
            if (sdkClient.EnableFIPSMode)
            {
                // FIPS mode always turns TLS 1.1 off. When TLS 1.2 is on and the policy gave no
                // cipher string, it supplies a default one. TLS 1.3 then needs an explicit true,
                // which overrides the choice made above.
                sdkClient.TLSv1_1Disabled = true;
                if(!sdkClient.TLSv1_2Disabled && string.IsNullOrWhiteSpace(cipherString))
                {
                    sdkClient.CipherString = "!aNULL:ECDHE+AES";
                }
                bool enableTLSv13 = groupPolicies.EnableTLSv13 == true;
                sdkClient.TLSv1_3Disabled = !enableTLSv13;
                if (enableTLSv13 && string.IsNullOrWhiteSpace(groupPolicies.SSLCipherSuites))
                {
                    sdkClient.CipherSuites = "TLS_AES_256_GCM_SHA384:TLS_AES_128_GCM_SHA256";
                }
                // In FIPS mode, complete verification is the only option.
                verifyMode = CertificateVerifyMode.Valid;
            }
            else
            {
                // Closes a gap in the enabled range: if TLS 1.1 and 1.3 are on while 1.2 is off,
                // 1.2 is turned back on and a warning is logged.
                if (!sdkClient.TLSv1_1Disabled && !sdkClient.TLSv1_3Disabled && sdkClient.TLSv1_2Disabled)
                {
                    sdkClient.TLSv1_2Disabled = false;
                    logger.LogWarning("TLSv1.2 is enabled for non-continuous version selection.");
                }
            }
            sdkClient.CertificateMode = verifyMode.ToSdkCertificateMode();
            // The protocol-level certificate mode is set only when checking is not Insecure;
            // otherwise the SDK keeps its previous value.
            if (verifyMode != EvteTo.Elbelix.Client.Contracts.CertificateVerifyMode.Insecure)
            {
                var protocolMode = EvteTo.Elbelix.Client.Extensions.RemoteProtocolExtensions.GetProtocolCertMode(preference, groupPolicies);
                sdkClient.ProtocolCertificateMode = protocolMode.ToSdkProtocolCertMode();
            }
        }

        /// <summary>
        /// Routes SDK log output into Microsoft.Extensions.Logging. VerbeAll forces the most
        /// verbose SDK level whatever LogLevel says.
        /// </summary>
        public void SetupLogger()
        {
            var logLevel = logConfig.VerbeAll ? ElbelixLogLevel.Verb : logConfig.LogLevel.ToSdkLogLevel();
            // A null, zero or negative MaxDebugLogs is passed as 0; a null compared with > 0 is
            // false.
            int logCount = logConfig.MaxDebugLogs > 0 ? logConfig.MaxDebugLogs.Value : 0;
            sdkLogger.Init(logLevel, logCount, new ElbelixLoggerDelegate(
                delegate (string domain, ElbelixLogLevel level, string message)
                {
                    // Each SDK domain becomes its own logger category, created on first use and
                    // reused afterwards.
                    if (!loggers.TryGetValue(domain, out ILogger? log))
                    {
                        log = loggerFactory.CreateLogger(domain);
                        loggers.Add(domain, log);
                    }

                    // Trailing whitespace, such as line breaks from the SDK, is trimmed before
                    // logging.
                    log.Log(level.ToLogLevel(), message.TrimEnd());
                    return;
                }));
        }

        /// <summary>
        /// Returns false when SDK Init fails, true otherwise. Everything above the Init call is
        /// applied even on failure. Icons, window flags, add-in settings and the shutdown handler
        /// are applied only after success.
        /// </summary>
        public bool Initialize()
        {
            // Logging is set up first so that messages from the later SDK calls reach the app's
            // loggers.
            SetupLogger();
            // FIPS mode is set here, before SetSSLProperties, because that method reads it back
            // from the SDK.
            if (groupPolicies.EnableFIPSMode != null)
            {
                sdkClient.EnableFIPSMode = groupPolicies.EnableFIPSMode.Value;
            }

            if (groupPolicies.GlobalMaxDumpCount != null)
            {
                sdkClient.GlobalMaxDumpCount = groupPolicies.GlobalMaxDumpCount.Value;
            }
            if (groupPolicies.GlobalDumpType != null)
            {
                sdkClient.GlobalDumpType = groupPolicies.GlobalDumpType;
            }

            sdkClient.BENITServerConnectionMode = groupPolicies.BENITServerConnectionMode;
            sdkClient.BENITServerTcpConnectCount = groupPolicies.BENITTcpConnectCount;
            sdkClient.BENITServerUdpSendCount = groupPolicies.BENITUdpSendCount;

            sdkClient.TunnelProxyBypassList = groupPolicies.TunnelProxyBypassList;

            sdkClient.ProxyFailoverPingTimeoutSec = groupPolicies.ProxyFailoverPingTimeoutSec;

            sdkClient.IpProtocolUsage = groupPolicies.IpProtocolUsage;

            // A null list becomes an empty array, so the SDK is never given null.
            sdkClient.ServersTrustedForCreds = groupPolicies.ServersTrustedForDelegation?.ToArray() ?? [];
            sdkClient.AllowDataSharing = groupPolicies.AllowDataSharing ?? preference.DataSharingAllowed;
            // Both switches are on only when the policy is explicitly true.
            sdkClient.ClientInfoSkipMachineDNEnabled = groupPolicies.ClientInfoSkipMachineDN == true;
            sdkClient.EnforceECDH = groupPolicies.EnforceECDH == true;

            // Do not permit code download if SHSD.
            sdkClient.CodeDownloadSupported = !(groupPolicies.IsFeatureDisabled(Features.CodeDownload));

            // Each feature switch is the inverse of that feature's disabled state in policy.
            sdkClient.ComplianceCheckSupported = !(groupPolicies.IsFeatureDisabled(Features.ComplianceCheck));

            sdkClient.CodeMonitor = !(groupPolicies.IsFeatureDisabled(Features.CodeMonitor));
         
            sdkClient.FoldersSupported = !(groupPolicies.IsFeatureDisabled(Features.Folders));
           
            sdkClient.CanDisableAVBuffering = (bool)groupPolicies.CanDisableAVBuffering;

            // Null counts as enabled; only an explicit false disables the USB virtual channel.
            sdkClient.UsbVirtualChannelEnabled = !(groupPolicies.UsbVirtualChannelEnabled == false);

            // Null or empty entries are dropped, and a missing list becomes an empty array.
            sdkClient.DeniedMacAddressList = groupPolicies.DeniedMacAddressList?.Where(s => !String.IsNullOrEmpty(s)).ToArray() ?? [];

            sdkClient.LocalizedMessageDomain = "evteto-view";
            // Localized SDK messages are read from a messages folder next to this assembly.
            sdkClient.LocalizedMessagePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "messages");

            SetSSLProperties();
            SetRmksProperties();

            //Initialize SDK.
            if (!sdkClient.Init(app.LanguageName))
            {
                return false;
            }
            // The SDK's LaunchedByPartnerAPI flag is read after Init and handed to the app.
            app.SetParametricLaunchedByAPI(sdkClient.LaunchedByPartnerAPI);
            // Icon files are expected in an Assets folder beside this assembly; the paths are set
            // without checking that the files exist.
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "Assets");
            sdkClient.DesktopIcon = Path.Combine(path, "desktop.ico");
            sdkClient.Windows365DesktopIcon = Path.Combine(path, "Windows365.ico");
            sdkClient.ApplicationIcon = Path.Combine(path, "application.ico");

            SetCuiFeatureFlags();

            sdkClient.VirtualChannelDLLs = groupPolicies.VirtualChannelDLLs;
            if (groupPolicies.NoTSCAddins != null)
            {
                sdkClient.NoTSCAddins = groupPolicies.NoTSCAddins.Value;
            }
            // NoEvteToAddins must be assigned before Initialize; a later change is not passed to
            // the SDK.
            sdkClient.NoEvteToAddins = NoEvteToAddins;

            // Subscribed only after a successful Init; a partner request to shut down becomes an
            // app-wide ShutdownEvent.
            sdkClient.PartnerAppShutDownClient.Handler += PartnerAppShutDownClientHandler;
           
            sdkClient.LoginScreenLongevityEnabled = groupPolicies.LoginScreenLongevityEnabled;

            if (groupPolicies.AllowResolutionDpiSync != null)
            {
                sdkClient.AllowSyncResolutionDpiToServer = groupPolicies.AllowResolutionDpiSync.Value;
            }

            //Force unity paused option is used to suspend Unity and all apps while disconnecting from an application session.
            sdkClient.ForceUnityPaused = groupPolicies.ForceUnityPaused ?? false;
            // Unset policies default to not paused and a timeout of 0.
            sdkClient.ForceUnityTimeout = groupPolicies.ForceUnityTimeout ?? 0;

            if (groupPolicies.RunCodeAsSystem != null)
            {
                sdkClient.RunCodeAsSystem = groupPolicies.RunCodeAsSystem.Value;
            }

            sdkClient.DisableWindowsHelloForBusinessCredentials = groupPolicies.DisableWindowsHelloForBusinessCredentials ?? false;
            // Home site redirection defaults to on, while Windows Hello for Business credentials
            // default to allowed.
            sdkClient.EnableHomeSiteRedirection = groupPolicies.EnableHomeSiteRedirection ?? true;
           
            return true;
        }

        /// <summary>
        /// Stops the SDK client before its logger, so logging is still available while the client
        /// shuts down.
        /// </summary>
        public void Uninitialize()
        {
            sdkClient.Exit();
            sdkLogger.Exit();
        }

        /// <summary>
        /// Formatted as the version followed by the build in parentheses; for example, 8.1.0 and
        /// 123 give "8.1.0 (123)".
        /// </summary>
        public string ProductBuild => sdkClient.ProductVersion + " (" + sdkClient.BuildNumber + ")";
        public string MarketVersion => sdkClient.MarketVersion;
        public string HelpURL
        {
            get
            {
                // Keeps only the part before the first dot: MarketVersion "2406.1" gives "2406",
                // and a value without a dot is used whole.
                var version = MarketVersion.Contains(".") ? MarketVersion.Substring(0, MarketVersion.IndexOf(".")) : MarketVersion;
                // An empty localized language name leaves the language segment out of the link.
                string language = string.IsNullOrEmpty(localizer["LanguageNameInHelpLink"]) ? string.Empty : $"/{localizer["LanguageNameInHelpLink"]}";
                return docsDomain + $"{language}/bundle/ElbelixClient-WindowsGuideV{version}/page/ElbelixClientforWindowsGuide.html";
            }
        }
        public string CopyrightYears => sdkClient.CopyrightYears;
        /// <summary>
        /// Write-only; it overrides the value that Initialize derived from policy and preference.
        /// </summary>
        public bool AllowDataSharing { set { sdkClient.AllowDataSharing = value; } }
        /// <summary>
        /// The suppressUI value is only logged; the shutdown event is published whatever its value.
        /// </summary>
        private void PartnerAppShutDownClientHandler(bool suppressUI)
        {
            logger.LogDebug("Received shutdown request from partner app with supressUI: {SupressUI}.", suppressUI);
            eventAggregator.GetEvent<ShutdownEvent>().Publish();
        }

        public bool LaunchedByPartnerAPI => sdkClient.LaunchedByPartnerAPI;
        public string Domain => sdkClient.Domain();
        public string HostName => sdkClient.HostName();
        public string IpAddress => sdkClient.IpAddress();
        public string MacAddress => sdkClient.MacAddress();

        /// <summary>
        /// Read once by Initialize, so it must be set before that call.
        /// </summary>
        public bool NoEvteToAddins { get; set; }

        public bool HardwareSupportsHEVC => sdkClient.HardwareSupportsHEVC;

        public bool HardwareSupportsHEVCYUV444 => sdkClient.HardwareSupportsHEVCYUV444;

        public bool HardwareSupportsHEVCHDR => sdkClient.HardwareSupportsHEVCHDR;

        public bool HardwareSupportsAV1 => sdkClient.HardwareSupportsAV1;

        /// <summary>
        /// These write-only setters convert the app's enums to SDK enums and replace what
        /// SetSSLProperties chose.
        /// </summary>
        public CertificateVerifyMode CertificateMode { set => sdkClient.CertificateMode = value.ToSdkCertificateMode(); }
        public ProtocolConnectionCertCheckMode ProtocolCertificateMode { set => sdkClient.ProtocolCertificateMode = value.ToSdkProtocolCertMode(); }

        public bool EnableFIPSMode => sdkClient.EnableFIPSMode;

        public BeltanoServiceStatus BeltanoServiceStatus => sdkClient.BeltanoServiceStatus.ToBeltanoServiceStatus();

        public bool BeltanoServiceEnabled { get => sdkClient.BeltanoServiceEnabled; set => sdkClient.BeltanoServiceEnabled = value; }

        public bool BeltanoMyselfProtected => sdkClient.BeltanoMyselfProtected;

        public bool BeltanoSupported => sdkClient.BeltanoSupported;

        public bool IsLocalIMEEnabledInEndPoint
        {
            get
            {
                // The registry key is per Windows session and is named by this process's session
                // id, for example Volatile Environment\1.
                int sessionID = System.Diagnostics.Process.GetCurrentProcess().SessionId;
                // Returns false whenever GetKeyValue reports that the value could not be read.
                if (regService.GetKeyValue(RegistryHive.CurrentUser, $@"Volatile Environment\{sessionID}", RegistryView.Default, "ViewClient_IME_Sync_Enabled", out bool value))
                {
                    return value;
                }

                return false;
            }
        }
    }
}

/*
 * Wraps one lazily created SDK server object behind the IServer contract for a single broker
 * address. It configures that object from group policies, launch parameters and saved preferences,
 * and turns each SDK callback into a serverService call or an event-aggregator publish. The
 * constructor resolves the saved server preference first. Connect then applies settings and starts
 * the SDK connection, and the handlers attached in AddEventHandlers carry login, session and
 * launch progress back. Disconnect sets isDisconnecting and resets per-connection state, and the
 * LoggedOut handler clears that flag and disposes the subscriptions made at login. The session
 * list, the saved server preference, the resumption monitor and the action scheduler are shared
 * between the handlers and the public methods.
 */
using Microsoft.Extensions.Logging;
using Prism.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.Emitters;
using EvteTo.Elbelix.Client.Models.Requests;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.Models
{
    /// <summary>
    /// Each instance serves one broker URI for its whole life, while the SDK object underneath may
    /// be replaced on every Connect. Members that read ElbelixServer create that object on first
    /// use, so even a plain property read can run the factory and attach the full set of handlers.
    /// </summary>
    public class Server : IServer
    {
        /// <summary>
        /// Disconnect replaces this with a new ServerConnection, so the user name, domain, RSA user
        /// and unattended flag recorded during one connection do not reach the next. A caller that
        /// kept the old reference from ServerConnection keeps seeing the old values.
        /// </summary>
        private IServerConnection connection = new ServerConnection();
        private readonly IAuthenticationScreenFactory authenticationScreenFactory;
        private readonly IEntitlementFactory entitlementFactory;
        private readonly IEventAggregator eventAggregator;
        private readonly IInstallationFileInfoFactory installationFileInfoFactory;
        private readonly EvteTo.Elbelix.Client.Contracts.Preferences.IGroupPolicies groupPolicies;
        private readonly ILogger logger;
        private readonly IMonitorService monitorService;
        private readonly EvteTo.Elbelix.Client.Contracts.Preferences.IPreference preference;
        private readonly EvteTo.Elbelix.Client.Contracts.IServerService serverService;
        private readonly ISessionFactory sessionFactory;
        private readonly IElbelixServerFactory elbelixServerFactory;
        private readonly IApplicationResumptionMonitorFactory applicationResumptionMonitorFactory;
        private readonly IClientService clientService;

        /// <summary>
        /// Resolved once in the constructor, either from a saved record whose secondary URI matches
        /// or from LoadServer. Many handlers change it in memory and then write it back through
        /// preference.SaveServer.
        /// </summary>
        private EvteTo.Elbelix.Client.Contracts.Preferences.IServerPreference serverPreference;
        /// <summary>
        /// Filled with two tokens on each non-unattended LoggedIn and emptied only by the LoggedOut
        /// handler, which disposes every token and then clears the list.
        /// </summary>
        private List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();

        private IElbelixServer elbelixServer;
        /// <summary>
        /// Read only through the Sessions property, which creates the list on first use. Only
        /// sessions that connected in the SessionCreated handler are ever added.
        /// </summary>
        private List<ISession> sessions;
        /// <summary>
        /// May be null from the start when no factory was given, and becomes null for good once
        /// EnforcedLaunchEnabled is set to false. Every use therefore goes through the
        /// null-conditional operator, and requests sent while it is null are dropped.
        /// </summary>
        private IEntitlementActionScheduler entitlementActionScheduler;
        /// <summary>
        /// Created at most once per login in the LoggedIn handler and set back to null by
        /// Disconnect, so the next login can create a new one.
        /// </summary>
        private ShortcutsInstallEmitter shortcutsEmitter;
        /// <summary>
        /// Created on the first ResetAllApplicationSessions call and kept for the life of the
        /// instance, so its IsInProcess flag persists between calls.
        /// </summary>
        private ResetApplicationSessionEmitter resetApplicationEmitter;
        /// <summary>
        /// Only stored and exposed through BrokerSessionTimedOutWithForeverSessionExisting; this
        /// class never reads it itself.
        /// </summary>
        private bool brokerSessionTimedOutWithForeverSessionExisting = false;
        /// <summary>
        /// Starts true; the setter of EnforcedLaunchEnabled also disposes the scheduler when it is
        /// turned off.
        /// </summary>
        private bool enforcedLaunchEnabled = true;
        /// <summary>
        /// Replaced on every LoggedIn, after DeleteResumptionMonitor has disposed the previous one,
        /// and disposed again on LoggedOut. It stays null for unattended connections.
        /// </summary>
        private IApplicationResumptionMonitor resumptionMonitor;
        /// <summary>
        /// Created on the first AddShadowSession call. The whole list is pushed to the SDK object's
        /// CollaborationSessions after each change.
        /// </summary>
        private List<string> shadowSessions;
        /// <summary>
        /// Set at the start of Disconnect and cleared only by the LoggedOut handler. While it is
        /// set, SessionEnded removes the ended session but does not report that all sessions have
        /// ended.
        /// </summary>
        private bool isDisconnecting;

        /// <summary>
        /// Stores the dependencies and then picks the saved server record. When the agent feature
        /// is enabled, a record whose secondary URI equals uri is preferred; otherwise the record
        /// is loaded for uri itself.
        /// </summary>
        public Server(
            Uri uri,
            ILogger logger,
            EvteTo.Elbelix.Client.Contracts.Preferences.IGroupPolicies groupPolicies,
            EvteTo.Elbelix.Client.Contracts.Preferences.IPreference preference,
            EvteTo.Elbelix.Client.Contracts.IServerService serverService,
            IMonitorService monitorService,
            IAuthenticationScreenFactory authenticationScreenFactory,
            ISessionFactory sessionFactory,
            IEntitlementFactory entitlementFactory,
            IEventAggregator eventAggregator,
            IInstallationFileInfoFactory installationFileInfoFactory,
            IEntitlementActionSchedulerFactory entitlementActionSchedulerFactory,
            IElbelixServerFactory elbelixServerFactory,
            IApplicationResumptionMonitorFactory applicationResumptionMonitorFactory,
            IClientService clientService)
        {
            this.Uri = uri;
            this.logger = logger;
            this.installationFileInfoFactory = installationFileInfoFactory;
            this.groupPolicies = groupPolicies;
            this.preference = preference;
            this.serverService = serverService;
            this.monitorService = monitorService;
            this.authenticationScreenFactory = authenticationScreenFactory;
            this.sessionFactory = sessionFactory;
            this.entitlementFactory = entitlementFactory;
            this.eventAggregator = eventAggregator;
            entitlementActionScheduler = entitlementActionSchedulerFactory?.Create(this);
            this.elbelixServerFactory = elbelixServerFactory;
            this.applicationResumptionMonitorFactory = applicationResumptionMonitorFactory;
            this.clientService = clientService;

            // Note: For fixing the issue (URL/GroupPolicy - Sites listed as secondary sites in views.adm
            // and operating in pull-down only mode cause repeated login for remote app in App Launcher)
            // (VDPCLIENT-34528), should check if the server is secondary, 
            // consolidate to default setting. This code change does not disturb VDPCLIENT-34280.
            if (!groupPolicies.IsFeatureDisabled(Features.AgkSupport))
            {
                // FindServer matches through IsSecondaryUri, so connecting through an address
                // recorded as secondary reuses the primary server's saved settings, tokens and
                // user names.
                logger.For().Info("Feature {feature} is enabled.", Features.AgkSupport);
                serverPreference = preference.FindServer(s => s.IsSecondaryUri(uri));
            }
            // Also reached when the feature is enabled but no saved record lists uri as a
            // secondary address.
            if (serverPreference == null)
            {
                serverPreference = preference.LoadServer(uri);
            }
        }

        /// <summary>
        /// Creates the list on first read, so callers never see null and code in this class never
        /// touches the field directly.
        /// </summary>
        public List<ISession> Sessions => sessions ?? (sessions = new List<ISession>());

        /// <summary>
        /// Uses the saved preference's URI, not Uri, so a server reached through a secondary
        /// address shows the primary's authority. For a URI on a non-default port such as 8443, the
        /// authority keeps the port, as in "host:8443".
        /// </summary>
        public string Name => ServerPreference?.Uri.Authority;

        public string Description { get; set; }

        public Uri Uri { get; private set; }

        /// <summary>
        /// Reading this property creates the SDK object when none exists yet.
        /// </summary>
        public CertificateState ServerTrustState => ElbelixServer.GetCertificateState().ToCertificateState();

        public IServerConnection ServerConnection => connection;

        public EvteTo.Elbelix.Client.Contracts.Preferences.IServerPreference ServerPreference => serverPreference;

        public EvteTo.Elbelix.Client.Contracts.Preferences.IPreference Preference => preference;

        /// <summary>
        /// Overwritten by every Connect call, including with null, which switches all later
        /// parametric fallbacks back to saved preferences.
        /// </summary>
        public IParametricPreference ParametricPreference { get; private set; }

        /// <summary>
        /// The SDK server is created on first access. Event handlers are attached once per instance
        /// inside CreateElbelixServer.
        /// </summary>
        private IElbelixServer ElbelixServer => elbelixServer ?? (elbelixServer = CreateElbelixServer());

        public X509Certificate2Collection PeerCertificates => ElbelixServer.GetPeerCertificates();

        /// <summary>
        /// Returns false when serverService takes a handoff, and otherwise the SDK's own Connect
        /// result. The outcome of the connection itself arrives later through the Connecting,
        /// Connected and ConnectionFailed handlers. Settings follow a fixed precedence throughout:
        /// a group policy value wins when set, then the parametric preference, then the user
        /// preference.
        /// </summary>
        public bool Connect(IParametricPreference parametricPreference = null)
        {
            logger.For().Info("Connecting to {server} by {parametricType}", Uri,
                parametricPreference?.ParametricType ?? default(ParametricType));
            // Started before any connection step, so actions queued while connecting are already
            // scheduled.
            entitlementActionScheduler?.Start();
            ParametricPreference = parametricPreference;
            // A non-empty ElbelixId marks this access mode. It changes refresh-token handling in
            // AuthenticationRequired and turns off automatic sign-out in
            // AutoSignOutWhenDisconnecting.
            IsWS1Access = !string.IsNullOrEmpty(ParametricPreference?.ElbelixId);
            // A server object left from an earlier connection is disposed and replaced, so stale
            // SDK state and handlers are not reused. The first connection skips this because the
            // field is still null and the lazy ElbelixServer getter creates it.
            if (elbelixServer is IDisposable disposableServer)
            {
                disposableServer.Dispose();
                elbelixServer = CreateElbelixServer();
            }
            // Restores the hostname saved earlier by the Connected or Handoff handlers. It is set
            // before the handoff check, so the SDK object has it whichever branch follows.
            ElbelixServer.WorkspaceOneHostname = serverPreference.WorkspaceOneHost;
            // When the service accepts the handoff, none of the connection or login settings below
            // are applied and the SDK Connect is not called.
            if (serverService.Handoff(this, parametricPreference))
            {
                return false;
            }

            // A process-wide client flag rewritten on each Connect; it becomes false when no
            // parametric preference is given.
            ElbelixClient.Current().NoEvteToAddins = ParametricPreference?.NoEvteToAddins ?? false;
            this.ServerConnection.ServerAddress = Uri;
            // ServerPreference.Uri can differ from Uri when the constructor matched a secondary
            // address, so this records the primary address next to the one actually used.
            this.ServerConnection.PrimaryServer = ServerPreference.Uri;
            // Only ever set to true here. It goes back to false only when Disconnect replaces the
            // connection object.
            if (ParametricPreference?.Unattended == true)
            {
                this.ServerConnection.Unattended = true;
            }
            logger.LogInformation("Current connection is Unattended? {Unattended}", this.ServerConnection.Unattended);

            // The id and Mid are copied only for API launches and only when present, so other
            // launch types leave these connection fields untouched.
            if (ParametricPreference?.ParametricType == ParametricType.API)
            {
                if (ParametricPreference.ElbelixId != null)
                {
                    this.ServerConnection.ElbelixId = ParametricPreference.ElbelixId;
                    logger.LogInformation("Current connection ElbelixId is {ElbelixId}", this.ServerConnection.ElbelixId);
                }
                if (ParametricPreference.Mid != null)
                {
                    this.ServerConnection.Mid = ParametricPreference.Mid;
                    logger.LogInformation("Current connection Mid is {Mid}", this.ServerConnection.Mid);
                }
            }

            // Three-level fallback: for example, a null policy, a parametric value of false and a
            // user preference of true give false, because the parametric value is the first one
            // that is not null.
            ElbelixServer.AnonymousLoginEnabled = groupPolicies.UnauthenticatedAccessEnabled ??
                parametricPreference?.UnauthenticatedAccess ?? preference.AnonymousLoginEnabled;
            // When the policy is unset, both directory login options default to false.
            ElbelixServer.AzureActiveDirectoryLoginVADCAlwaysPrompt =
                groupPolicies.AzureActiveDirectoryLoginVADCAlwaysPrompt ?? false;
            ElbelixServer.AzureActiveDirectoryLoginVADCEnabled =
                groupPolicies.AzureActiveDirectoryLoginVADCEnabled ?? false;
            ElbelixServer.AzureActiveDirectoryClientId = groupPolicies.AzureActiveDirectoryClientId;
            ElbelixServer.AzureActiveDirectoryDeviceResourceUriPrefix =
                groupPolicies.AzureActiveDirectoryDeviceResourceUriPrefix;
            // No group policy takes part here; the parametric value wins over the user preference.
            ElbelixServer.AzureActiveDirectoryLogin = parametricPreference?.AzureActiveDirectoryLogin ??
                preference.AzureActiveDirectoryLogin;
            logger.For().Info("AzureActiveDirectoryLogin: {0}", ElbelixServer.AzureActiveDirectoryLogin);
            // The secure artifact is turned into a plain string for the SDK; with no parametric
            // preference or no artifact this sets null.
            ElbelixServer.SamlArtifact = ParametricPreference?.SAMLart?.ToPlainString();

            // API launches need both the per-server last-used flag and the global preference. For
            // example, LastLoginAsCurrentUser false with the preference true gives disabled. The
            // LoggedIn handler updates that last-used flag only for non-API logins.
            if (parametricPreference?.ParametricType == ParametricType.API)
            {
                ElbelixServer.LoginAsCurrentUserEnabled =
                    serverPreference.LastLoginAsCurrentUser && preference.LoginAsCurrentUser;
                logger.For().Info("LoginAsCurrentUser: {0}, LastLoginAsCurrentUser: {1}",
                    serverPreference.LastLoginAsCurrentUser, preference.LoginAsCurrentUser);
            }
            else
            {
                // Other launches let the parametric value override the user preference.
                ElbelixServer.LoginAsCurrentUserEnabled = parametricPreference?.LoginAsCurrentUser ??
                    preference.LoginAsCurrentUser;
                logger.For().Info("LoginAsCurrentUser is " +
                    (ElbelixServer.LoginAsCurrentUserEnabled ? "enabled" : "disabled"));
            }

            // Unset NTLM policies mean no fallback to NTLM.
            ElbelixServer.AllowFallBackToNTLM = groupPolicies.AllowFallBackToNTLM ?? false;
            // True only when the policy list holds this host, compared without regard to letter
            // case; a missing list gives false.
            ElbelixServer.AlwaysUseNTLM = groupPolicies.ServersAlwaysUseNTLM?
                .Any(s => Uri.Host.CompareNoCase(s) == 0) ?? false;
            // This uses the field directly, not the ElbelixServer property. That works only
            // because the ElbelixServer access at line 140 has already created the instance.
            elbelixServer.RecursiveUnlockEnabled = groupPolicies.RecursiveUnlockEnabled ?? true;
            // The machine principal is handed over only when current-user login is on, so a
            // disabled login never receives it.
            if (ElbelixServer.LoginAsCurrentUserEnabled)
            {
                ElbelixServer.ClientMachinePrincipal = groupPolicies.ClientMachinePrincipal;
            }
            // Defaults when the policy is unset: only smart card certificates is off, smart card
            // SSO is on.
            ElbelixServer.ListSmartCardCertsOnly = groupPolicies.ListSmartCardCertsOnly ?? false;
            ElbelixServer.EnableSmartCardSSO = groupPolicies.EnableSmartCardSSO ?? true;
            // Only an explicit true counts; a null policy disables USB redirection.
            ElbelixServer.UsbRedirectionEnabled = groupPolicies.UsbRedirInstalled == true;
            // Needs the feature to be enabled and an absolute, well-formed IDP URL; a missing URL
            // gives false because IsWellFormedUriString returns false for null.
            ElbelixServer.TrueSSOUnlockEnabled = !groupPolicies.IsFeatureDisabled(Features.TrueSSOUnlock) &&
                System.Uri.IsWellFormedUriString(ParametricPreference?.IDPUrl, UriKind.Absolute);
            // True when TitanVersion is null or empty, which includes the case with no parametric
            // preference at all.
            ElbelixServer.TitanEnabled = string.IsNullOrEmpty(ParametricPreference?.TitanVersion);
            // Process-wide flag that stays on unless the feature is disabled or AllowPluginUpdate
            // is explicitly false.
            ElbelixClient.Current().CodeDownloadV2Supported =
                !groupPolicies.IsFeatureDisabled(Features.CodeDownloadV2) &&
                (groupPolicies.AllowPluginUpdate ?? true);

            // Every setting above must be on the SDK object before this call, because the SDK
            // reads them while connecting and authenticating.
            return ElbelixServer.Connect();
        }

        /// <summary>
        /// The result can be null when no factory was injected, and every caller of ElbelixServer
        /// would then fail with a null reference.
        /// </summary>
        private IElbelixServer CreateElbelixServer()
        {
            // Both callers use a newly made object, so handlers are attached exactly once to each
            // SDK object.
            var server = elbelixServerFactory?.Create(this);
            if (server != null)
            {
                AddEventHandlers(server);
            }

            return server;
        }

        /// <summary>
        /// Checks the policy first. It then needs either a meaningful non-forever application
        /// session, or a meaningful forever session while logged in anonymously. For example, a
        /// single forever session under normal login gives false.
        /// </summary>
        private bool ShouldShowIdleTimeoutWarning()
        {
            var show = !groupPolicies.DisableClientIdleTimeOutMessage.GetValueOrDefault(false) &&
                (HasMeaningfulNonForeverAppSession ||
                    (HasMeaningfulForeverSession && IsAnonymousAuthenticated));
            logger.LogDebug($"Show the session idle timeout warning: {show}");

            return show;
        }

        /// <summary>
        /// Most handlers capture both this and the server parameter, and some read the
        /// elbelixServer field instead. Only the five tunnel handlers are method groups that
        /// RemoveEventHandlers can detach later; the lambdas stay attached for as long as the SDK
        /// object lives.
        /// </summary>
        private void AddEventHandlers(IElbelixServer server)
        {
            server.Connecting.Handler += (e) =>
            {
                serverService.Connecting(this);
            };

            // Stores the server GUID, the hostname and the effective HTTPS address as the
            // secondary URI, and saves before telling serverService. A later constructor can then
            // find this record through FindServer by secondary URI.
            server.Connected.Handler += (e) =>
            {
                serverPreference.Guid = (server.Guid);
                serverPreference.WorkspaceOneHost = server.WorkspaceOneHostname;
                serverPreference.SetSecondaryUri(elbelixServer?.EffectiveUrl?.BuildHttpsUri());
                preference.SaveServer(serverPreference);
                serverService.Connected(this);
            };

            server.ConnectionFailed.Handler += (error) =>
            {
                serverService.ConnectionFailed(this, error);
            };

            // Puts the current hostname into the preference object without saving it, then passes
            // the handoff on with the current parametric preference.
            server.Handoff.Handler += (e) =>
            {
                serverPreference.WorkspaceOneHost = this.WorkspaceOneHostname;
                serverService.Handoff(this, ParametricPreference);
            };

            server.AuthenticationFailed.Handler += (error) =>
            {
                serverService.AuthenticationFailed(this, error);
            };

            // Two persistence steps run before the prompt is handled. A trusted certificate is
            // remembered, and the RSA user name is saved unless the policy hides the last user
            // name.
            server.AuthenticationRequired.Handler += (auth) =>
            {
                // Save valid state
                if (server.GetCertificateState() == ElbelixCertificateState.Trusted)
                {
                    serverPreference.IsValidCertificate = true;
                    preference.SaveServer(serverPreference);
                }
                if (this.ServerConnection.RsaUserName != null &&
                    this.groupPolicies.DontDisplayLastUserName != true)
                {
                    serverPreference.LastRSAUser = ServerConnection.RsaUserName;
                    preference.SaveServer(serverPreference);
                }

                var authenticationScreen = authenticationScreenFactory.CreateScreen(this, auth);
                // This screen is answered automatically with a refresh token; every other screen
                // goes to serverService to be shown.
                if (authenticationScreen.Name == "OAuthRefreshToken")
                {
                    if (IsWS1Access)
                    {
                        // Remove the RefreshToken retrieved from the last work session authentication.
                        // NOTE: Based on the Client-internal Spec, this should be performed in 
                        // the work-session-free use cases (e.g., ws1access). 
                        // This RefreshToken beforehand would prevent further try of OAuth2.0 authentication.
                        ServerPreference.LastRefreshToken = null;
                        SubmitOAuthRefreshToken(null, null);
                    }
                    else
                    {
                        // The token is taken from the parametric preference, then from the saved
                        // token, but is null whenever ForcePrivateMode is true. The domain comes
                        // from the policy, then the parametric preference, then the last domain
                        // used. Clearing the saved token afterwards means a later prompt in this
                        // instance does not resubmit it.
                        SubmitOAuthRefreshToken(
                            groupPolicies.ForcePrivateMode != true ?
                                (ParametricPreference?.RefreshToken ?? ServerPreference.LastRefreshToken) : null,
                            groupPolicies.DomainName ?? ParametricPreference?.DomainName ?? ServerPreference.LastDomain);
                        ServerPreference.LastRefreshToken = null;
                    }
                }
                else
                {
                    serverService.AuthenticationRequired(authenticationScreen);
                }
            };

            server.Authenticating.Handler += (s) =>
            {
                serverService.Authenticating(this);
            };

            // Runs once authentication succeeds. It records shadow sessions, wipes secrets, saves
            // the last-used login details, rebuilds the resumption monitor and its subscriptions,
            // notifies serverService, and then may create the shortcuts emitter.
            server.LoggedIn.Handler += (s) =>
            {
                // The shadow session is recorded before ClearSensitiveInfo runs below, while the
                // parametric entitlement is still readable.
                if (this.ParametricPreference?.ParametricType == ParametricType.API &&
                    (this.ParametricPreference?.IsShadowSession ?? false) &&
                    !string.IsNullOrEmpty(this.ParametricPreference?.Entitlement))
                {
                    this.AddShadowSession(this.ParametricPreference.Entitlement);
                }
                // Secrets from the launch parameters and the stored refresh token are dropped as
                // soon as the login has consumed them.
                ParametricPreference?.ClearSensitiveInfo();
                ServerPreference.LastRefreshToken = null;

                // User and RSA names are kept for the next prompt unless the policy hides the last
                // user name; the domain is kept whatever that policy says.
                if(ServerConnection.UserName != null &&
                    groupPolicies.DontDisplayLastUserName != true)
                {
                    serverPreference.LastUsername = ServerConnection.UserName;
                }
                if (ServerConnection.DomainName != null)
                {
                    serverPreference.LastDomain = ServerConnection.DomainName;
                }
                if (ServerConnection.RsaUserName != null &&
                    groupPolicies.DontDisplayLastUserName != true)
                {
                    serverPreference.LastRSAUser = ServerConnection.RsaUserName;
                }
                // Only non-API logins update this flag, which API launches later read in Connect.
                if(ParametricPreference?.ParametricType != ParametricType.API)
                {
                    serverPreference.LastLoginAsCurrentUser = elbelixServer.LastLoginAsCurrentUser;
                }

                // One save covers all the fields changed above.
                preference.SaveServer(serverPreference);

                // Disposes any monitor left from an earlier login before a new one is made, so a
                // repeated LoggedIn does not keep two monitors.
                DeleteResumptionMonitor();
                // Unattended connections get neither a resumption monitor nor the two
                // subscriptions below.
                if (!this.ServerConnection.Unattended)
                {
                    resumptionMonitor = applicationResumptionMonitorFactory?.Create(this);
                    resumptionMonitor?.AuthDone();

                    // Events are handled on the UI thread, and the subscriber reference is kept
                    // alive; the filter reacts only to this server instance.
                    subscriptionTokens.Add(eventAggregator.GetEvent<OpenApplicationsEvent>()
                        ?.Subscribe(server =>
                        {
                            if (server == this)
                            {
                                resumptionMonitor?.StartAppResumption();
                            }
                        }, ThreadOption.UIThread, true));

                    // Starts resumption when any connected session is an application that is
                    // neither in multi-launch nor in pre-launch mode.
                    subscriptionTokens.Add(eventAggregator.GetEvent<SessionConnectedEvent>()
                        ?.Subscribe(session =>
                        {
                            if (session.IsApplication && !session.IsMultiLaunchMode && !session.InPrelaunchMode)
                            {
                                resumptionMonitor?.StartAppResumption();
                            }
                        }, ThreadOption.UIThread, true));
                }

                // serverService is told only after the monitor and subscriptions exist, so work it
                // starts can already use them.
                serverService.LoggedIn(this);

                // Shortcut handling is skipped for unattended runs, for the SDK's Ws1 mode, and
                // when an emitter already exists for this login.
                if(ParametricPreference?.Unattended != true)
                {
                    if (!server.IsWs1Mode && (shortcutsEmitter == null))
                    {
                        logger.LogDebug("Create shortcuts emitter for {ServerURL}", Uri);
                        shortcutsEmitter = new ShortcutsInstallEmitter(eventAggregator, groupPolicies, ParametricPreference, this, serverService);
                    }
                    else
                    {
                        logger.LogDebug("No need to create shortcuts emitter for {ServerURL}", Uri);
                    }
                }
            };

            // The broker and general error handlers below each forward the SDK error unchanged to
            // the matching serverService method, with this server attached.
            server.BrokerErrorNotAuthenticated.Handler += (error) =>
            {
                serverService.NotAuthenticatedError(this, error);
            };

            server.BrokerErrorConfiguration.Handler += (error) =>
            {
                serverService.ConfigurationError(this, error);
            };

            server.BrokerErrorKillSession.Handler += (error) =>
            {
                serverService.KillSessionError(this, error);
            };

            server.BrokerErrorNotEntitled.Handler += (error) =>
            {
                serverService.NotEntitledError(this, error);
            };

            server.BrokerErrorUnsupportedClientVersion.Handler += (error) =>
            {
                serverService.UnsupportedVersionError(this, error);
            };

            server.BrokerWarningRestrictedClientVersion.Handler += (message) =>
            {
                serverService.WarnClientVersionRestricted(this, message);
            };

            server.ServerErrorNotInCompliance.Handler += (error) =>
            {
                serverService.NotInComplianceError(this, error);
            };

            server.ErrorWarning.Handler += (error) =>
            {
                serverService.Warning(this, error);
            };

            server.ErrorGeneral.Handler += (error) =>
            {
                serverService.GeneralError(this, error);
            };

            server.ErrorCodeMonitor.Handler += (error) =>
            {
                serverService.CodeMonitorError(this, error);
            };

            // Wraps the raw SDK entitlement through the factory so serverService receives the
            // client-side model.
            server.Launching.Handler += (entitlement) =>
            {
                serverService.EntitlementLaunching(this, entitlementFactory.Create(this, entitlement));
            };

            server.LaunchFailed.Handler += (error) =>
            {
                serverService.LaunchFailed(this, error);
            };

            server.PrelaunchFailed.Handler += (error) =>
            {
                serverService.PrelaunchFailed(this, error);
            };

            // Logs the protocol in use and the one the entitlement prefers, then publishes the
            // switch request so a subscriber can decide whether to relaunch.
            server.LaunchSwitchProtocol.Handler += (protocolSwitchInfo) =>
            {
                var entitlement = LookupEntitlement(protocolSwitchInfo.launchItemId);
                logger.LogError($"Protocol mismatch for {protocolSwitchInfo.launchItemId}, " +
                    $"existing protocol is {protocolSwitchInfo.existingProtocol.ToString()}, " +
                    $"preferred protocol is {entitlement.Protocol.ToString()}");
                eventAggregator.GetEvent<SwitchProtocolEvent>()
                    .Publish(new SwitchProtocolEventArgs
                    {
                        Server = this,
                        EntitlementId = protocolSwitchInfo.launchItemId,
                        ExistingProtocol = protocolSwitchInfo.existingProtocol.ToRemoteProtocol(),
                    });
            };

            // Passes the entitlement id and the retry delay in seconds straight to serverService.
            server.LaunchRetry.Handler += (retryInfo) =>
            {
                serverService.EntitlementLaunchRetrying(this, retryInfo.launchItemId, retryInfo.retryTimeoutSeconds);
            };

            // Icon downloads start before the monitor and serverService hear about the new list,
            // and AllIconsReady fires once they are done.
            server.Loaded.Handler += (s) =>
            {
                // Eager Dload all icons in the entitlement list.
                server.DownloadAllIcons();
                // Lets the resumption monitor know the entitlements it may resume are now
                // available.
                resumptionMonitor?.EntitlementsLoaded();
                serverService.EntitlementsUpdated(this);
            };

            // Once icons exist, pending shortcuts are installed (only when an emitter was created
            // at login) and file associations are registered in the background.
            server.AllIconsReady.Handler += (s) =>
            {
                eventAggregator.GetEvent<EntitlementIconsReadyEvent>().Publish(this);
                shortcutsEmitter?.InstallShortcuts();
                RegisterAppAssociationsAsync();
            };

            // The three file-installation handlers only log and forward to serverService;
            // FileInstallDone also wraps the SDK data in InstallationInfo.
            server.FileInstallInfoAllReady.Handler += (s) =>
            {
                logger.For().Debug("File installation information ready");
                serverService.OnFileInstallInfoAllReady(this);
            };

            server.FileInstallDone.Handler += (installationInfo) =>
            {
                logger.For().Debug("File installation done");
                serverService.OnFileInstallDone(this, new InstallationInfo(installationInfo));
            };

            server.FileInstallAllDone.Handler += (s) =>
            {
                logger.For().Debug("All file installations done");
                serverService.OnFileInstallAllDone(this);
            };

            // When SSO locks, every application session that is not a forever session is
            // disconnected, while desktops and forever sessions stay.
            server.Locked.Handler += (s) =>
            {
                logger.LogInformation("Disconnect non-forever app sessions after SSO locked.");
                // ToList takes a snapshot first, because a disconnect can end a session and the
                // SessionEnded handler then removes it from Sessions during the loop.
                foreach (var session in Sessions.Where(s => s.IsApplication && !s.IsForeverSession).ToList())
                {
                    logger.LogInformation("Disconnect {Session}.", session.Id);
                    session.Disconnect();
                }
            };

            server.Unlocking.Handler += (s) =>
            {
                serverService.Unlocking(this);
            };

            // After unlocking, the monitor is told authentication is done and the launch item list
            // is fetched again before others are notified.
            server.Unlocked.Handler += (s) =>
            {
                resumptionMonitor?.AuthDone();
                server.RefreshLaunchItemList();
                eventAggregator?.GetEvent<ServerUnlockedEvent>()?.Publish(this);
            };

            server.GetAuthStatusDone.Handler += (s) =>
            {
                serverService.GetAuthStatusDone(this);
            };

            server.LoggingOut.Handler += (s) =>
            {
                serverService.LoggingOut(this);
            };

            server.LogoutRequired.Handler += (url) =>
            {
                serverService.LogoutRequired(this, url);
            };

            // Ends a disconnect cycle. It clears isDisconnecting, disposes the resumption monitor,
            // notifies serverService, and disposes and forgets every subscription token from
            // LoggedIn.
            server.LoggedOut.Handler += (s) =>
            {
                isDisconnecting = false;
                DeleteResumptionMonitor();
                serverService.LoggedOut(this);
                subscriptionTokens.ForEach(token =>
                {
                    token.Dispose();
                });
                subscriptionTokens.Clear();
            };

            // Builds the client session for a new SDK session, configures it from policy and
            // preferences, and connects it. Only a session that connects is tracked and announced.
            server.SessionCreated.Handler += (s) =>
            {
                // A session id already tracked is ignored, so a repeated callback does not create
                // a second session object.
                var session = LookupSession(s.Id);
                if (session != null)
                {
                    return;
                }
                session = sessionFactory.CreateSession(this, s);
                // Policy wins when set. Otherwise application sessions use the server's app
                // scaling setting and desktops use their own preference; for example, a null
                // policy on an application session reads IsAppScalingEnabled.
                session.AllowDisplayScaling = groupPolicies.AllowDisplayScaling ??
                    (session.IsApplication ? ServerPreference.IsAppScalingEnabled :
                        session.Preference.AllowDisplayScaling);
                // Redirect URLs waiting on the entitlement are moved onto the session, and the
                // entitlement's list is cleared so they are not copied again for the next session.
                var entitlement = server.LookupEntitlement(session.Id);
                // copy URL redirections
                if (entitlement != null)
                {
                    string[] redirectUrls = entitlement.GetRedirectUrls();
                    foreach (var url in redirectUrls ?? Array.Empty<string>())
                    {
                        session.AddRedirectUrl(url);
                    }
                    entitlement.ClearRedirectUrls();
                }
                // MMR is touched only when the policy sets it; otherwise the session keeps its own
                // default.
                if (groupPolicies.ClientEnableMMR.HasValue)
                {
                    session.ClientEnableMMR = groupPolicies.ClientEnableMMR.Value;
                }
                // Policy first, then the user's WebRTC redirection preference.
                session.SetEnableWebRTCRedirection(groupPolicies.EnableWebRTCRedirection ??
                    preference.IsWebRTCRedirectionEnabled);
                if (session.IsDesktop)
                {
                    // A policy value of true syncs all toggle keys; otherwise the desktop's saved
                    // mode number is cast to ToggleKey.
                    var toggleKeySetting = groupPolicies.AutoSyncToggleKeys == true
                        ? ToggleKey.All
                        : (ToggleKey)session.Preference.AutoSyncToggleKeysMode;
                    session.SetAutoSyncToggleKeysMode(toggleKeySetting);
                }
                // The whole preference is passed in, so the session can read global settings while
                // it connects.
                bool connected = session.Connect(preference);
                if (connected)
                {
                    bool isLocalIMEEnabled = session.IsApplication ?
                        ServerPreference.IsLocalIMEEnabled : session.Preference.IsLocalIMEEnabled;
                    // Local IME is forced on whenever the endpoint already uses it, even if the
                    // preference says off.
                    if (clientService.IsLocalIMEEnabledInEndPoint && !isLocalIMEEnabled)
                    {
                        logger.For().Warn("Local IME is enabled in endpoint, to avoid blocking input, enable local IME implicitly");
                        isLocalIMEEnabled = true;
                    }
                    session.SetLocalIMEEnable(isLocalIMEEnabled);

                    // Only sessions that connected enter Sessions, so SessionEnded for a session
                    // that failed to connect finds nothing and returns early.
                    Sessions.Add(session);
                    eventAggregator.GetEvent<SessionCreatedEvent>().Publish(this);
                }
                else
                {
                    // Related to VDPCLIENT-32480, to work around the runtime error which is caused by SDK,
                    // server.Disconnected event handler is triggered unexpectedly with the above 
                    // case "Server uses the forced launch feature with unattended client."
                    // Without the filter for error calling, Celemetry would experience the double alarm for the related error.
                    // NOTE: Except for the above case, the pre-launch run-time filter could be more generally applied.
                    // Why don't we remove here as the unique context of setting for the above case?
                    // Modularity (module independence) is quite important rather than uncountable special case in the source code.
                    if (session.InPrelaunchMode)
                    {
                        logger.For().Error("Session created with error during PreLaunch for {SessionId}.", session.Id);
                    }
                    else
                    {
                        // Reports a launch failure without error details; a failure during
                        // pre-launch is only logged.
                        serverService.LaunchFailed(this, null);
                    }
                }
            };

            server.SessionConnected.Handler += (s) =>
            {
                serverService.SessionConnected(this);
            };

            // Passes the SDK's name, session and token straight through for the TrueSSO unlock.
            server.SessionTrueSSOUnlock.Handler += (args) =>
            {
                serverService.TrueSSOUnlock(this, args.name, args.session, args.token);
            };

            // Removes the ended session and may report that all sessions are over. The early
            // returns run in order: unknown session, failed removal, a disconnect in progress, a
            // pre-launch session.
            server.SessionEnded.Handler += (s) =>
            {
                var session = Sessions.FirstOrDefault(x => x.Id.Equals(s.Id));
                if (session == null)
                {
                    return;
                }

                if (!Sessions.Remove(session))
                {
                    return;
                }

                if (isDisconnecting)
                {
                    return;
                }

                if (s.InPrelaunchMode)
                {
                    return;
                }

                // Reported only when no launch is pending and no meaningful session remains; a
                // stolen last session first marks the client as background and hides it.
                if (!HasPendingLaunch && !MeaningfulSessions.Any())
                {
                    // handling for scn:5509227, reducing window each reconnect to locking client
                    if (s.DisconnectedReason ==
                        ElbelixSessionDisconnectedReason.ELBELIX_SESSION_DISCONNECTED_REASON_STOLEN)
                    {
                        logger.For().Info("All sessions are stolen, move client to background, and logoff server.");
                        serverService.IsBackground = true;
                        eventAggregator.GetEvent<ClientHideEvent>().Publish();
                    }
                    serverService.AllSessionsEnded(this);
                }
            };

            // The SDK callback argument supplies the prompt time before the idle timeout; the
            // warning is shown only when ShouldShowIdleTimeoutWarning agrees.
            server.IdleTimeoutWarning.Handler += (hzServer) =>
            {
                if (ShouldShowIdleTimeoutWarning())
                    serverService.IdleTimeoutWarning(this, hzServer.PromptTimeBeforeIdleTimeout);
            };

            // Cancels resumption, queued actions and any launch in progress, allowing the client
            // to exit. An anonymous login is then fully disconnected; any other login locks SSO
            // and goes back to the server home view.
            server.IdleTimeout.Handler += (hzServer) =>
            {
                logger.For().Info("Session idle timed out in server {ServerUri}", Uri);
                resumptionMonitor?.CacnelAppResumption();

                CancelEntitlementActions();
                CancelLaunchItemConnect(true);

                if (IsAnonymousAuthenticated)
                {
                    Disconnect();
                    return;
                }
                // Read before the home event and LockSSO, so the decision reflects the sessions
                // that existed at timeout time, not those left after the Locked handler
                // disconnects application sessions.
                var hasAppSession = HasMeaningfulNonForeverAppSession;
                eventAggregator?.GetEvent<ShowServerHomeEvent>()?.Publish(this);
                server.LockSSO();
                if (hasAppSession)
                {
                    serverService.IdleTimeout(this);
                }
            };

            // Forwards the warning time in seconds and the message as an aggregator event instead
            // of a serverService call.
            server.BrokerSessionTimeoutWarning.Handler += (args) =>
            {
                eventAggregator.GetEvent<BrokerSessionTimeoutWarningEvent>().Publish(
                    new BrokerSessionTimeoutWarningEventArgs
                    {
                        Server = this,
                        WarningTime = args.warningTimeSeconds,
                        WarningMessage = args.warningMessage
                    });
            };

            server.BrokerSessionTimeout.Handler += (message) =>
            {
                serverService.ServerTimedOut(this, message);
            };

            // Stores and saves the installed shortcuts returned by the SDK, so later install or
            // uninstall calls work with the same set.
            server.ShortcutsInstalled.Handler += (s) =>
            {
                logger.LogDebug("Shortcuts are installed successfully for server {ServerUri}.", Uri);
                serverPreference.Shortcuts = s;
                preference.SaveServer(serverPreference);
                eventAggregator.GetEvent<ShortcutsUpdatedEvent>().Publish(
                    new ShortcutsUpdatedEventArgs
                    {
                        Server = this,
                        IsInstalled = true
                    });
            };
            // Uninstalling publishes the same event with IsInstalled false and leaves the stored
            // shortcuts as they are.
            server.ShortcutsUninstalled.Handler += (s) =>
            {
                eventAggregator.GetEvent<ShortcutsUpdatedEvent>().Publish(
                    new ShortcutsUpdatedEventArgs
                    {
                        Server = this,
                        IsInstalled = false
                    });
            };

            server.SmartCardRemoved.Handler += (s) =>
            {
                eventAggregator.GetEvent<SmartCardRemovedEvent>().Publish(this);
            };

            // The registered extensions reported by the SDK replace the saved file-redirection set
            // before the update is published.
            server.AppAssociationRegistered.Handler += (appExtensions) =>
            {
                logger.LogDebug($"Register AppAssociations succeed for server {this.Uri}");
                SaveElbelixAppExtensionsToPref(appExtensions);
                eventAggregator.GetEvent<AppAssociationUpdatedEvent>().Publish(
                    new AppAssociationUpdatedEventArgs
                    {
                        Server = this,
                        IsRegistered = true
                    });
            };

            // Unregistration also saves whatever set the SDK reports, then publishes with
            // IsRegistered false.
            server.AppAssociationUnregistered.Handler += (appExtensions) =>
            {
                logger.LogDebug($"Unregister AppAssociations succeed for server {this.Uri}");
                SaveElbelixAppExtensionsToPref(appExtensions);
                eventAggregator.GetEvent<AppAssociationUpdatedEvent>().Publish(
                    new AppAssociationUpdatedEventArgs
                    {
                        Server = this,
                        IsRegistered = false
                    });
            };

            // The SDK connection is wrapped as a SecondaryConnection, so the subscriber can later
            // continue it through ProceedToConnection.
            server.CertificateError.Handler += (arg) =>
            {
                eventAggregator.GetEvent<ServerCertificateErrorEvent>().Publish(
                    new ServerCertificateErrorEventArgs
                    {
                        Server = this,
                        Url = arg.Url,
                        PeerCertificateErrorCode = arg.ErrorCode.ToPeerCertificateErrorCode(),
                        Error = arg.ErrorMessage,
                        Certificates = arg.Certificates,
                        SecondaryConnection = new SecondaryConnection(arg.Connection)
                    });
            };

            // Tunnel handlers are attached as named methods so that RemoveEventHandlers can detach
            // exactly these five.
            server.TunnelNetworkInterrupted.Handler += OnTunnelNetworkInterrupted;
            server.TunnelSocketError.Handler += OnTunnelSocketError;
            server.TunnelDisconnected.Handler += OnTunnelDisconnectAndLogOff;
            server.TunnelReconnectDisallowed.Handler += OnTunnelDisconnectAndLogOff;
            server.TunnelGeneralError.Handler += OnTunnelDisconnectAndLogOff;
            // Partner launch requests go to a named method that turns them into queued launch
            // actions.
            server.PartnerAppLaunchRequest.Handler += PartnerAppLaunchRequestHandler;
            server.NetworkValidationFailed.Handler += (message) =>
            {
                serverService.NetworkValidationFailed(this, message);
            };
        }

        /// <summary>
        /// Called from Disconnect with the field, which is null before the first SDK object exists.
        /// It detaches only the tunnel handlers, so tunnel errors raised while disconnecting no
        /// longer reach serverService.
        /// </summary>
        private void RemoveEventHandlers(IElbelixServer server)
        {
            if (server != null)
            {
                logger.For().Debug("Remove the registered event handlers for the server {uri}", Uri);
                server.TunnelNetworkInterrupted.Handler -= OnTunnelNetworkInterrupted;
                server.TunnelSocketError.Handler -= OnTunnelSocketError;
                server.TunnelDisconnected.Handler -= OnTunnelDisconnectAndLogOff;
                server.TunnelReconnectDisallowed.Handler -= OnTunnelDisconnectAndLogOff;
                server.TunnelGeneralError.Handler -= OnTunnelDisconnectAndLogOff;
            }
        }

        /// <summary>
        /// A monitor that is null or not disposable is skipped; the field is always cleared
        /// afterwards.
        /// </summary>
        private void DeleteResumptionMonitor()
        {
            (resumptionMonitor as IDisposable)?.Dispose();
            resumptionMonitor = null;
        }

        /**
          This method handles a new request from a "partner" applications to launch 
          a Elbelix Client application that has already been published to the Elbelix Client.
          This will open a new session.
        **/
        private void PartnerAppLaunchRequestHandler(ElbelixLaunchRequest request)
        {
            // Turns the request into a queued launch action, then publishes
            // EntitlementRequestEvent so listeners know a request is waiting.
            logger.LogDebug("Received launch request for '{Entitlement}' from partner app.", request.launchItemId);

            // Unknown is turned into null, so the launch request names no protocol and
            // PrepareLaunch falls back to saved or default protocols.
            var requestProtocol = new RemoteProtocol?(request.launchProtocol.ToRemoteProtocol());

            if (requestProtocol == RemoteProtocol.Unknown)
            {
                requestProtocol = null;
            }

            // Hide-after-launch and USB settings are copied from the server's current parametric
            // preference; layout, protocol and SAML artifact come from the partner request.
            RequestEntitlementAction(new EntitlementLaunchRequest(serverService)
            {
                Entitlement = request.launchItemId,
                ParametricPreference = new ControllerApiPreference()
                {
                    DesktopLayout = request.launchLayout.ToDesktopLayout(),
                    DesktopProtocol = requestProtocol,
                    AppProtocol = requestProtocol,
                    SAMLart = request.samlArtifact,
                    HideClientAfterLaunchSession = ParametricPreference?.HideClientAfterLaunchSession,
                    AutoConnectUsbOnStartup = ParametricPreference?.AutoConnectUsbOnStartup,
                    AutoConnectUsbOnInsert = ParametricPreference?.AutoConnectUsbOnInsert
                }
            });
            eventAggregator.GetEvent<EntitlementRequestEvent>().Publish(this);
        }

        /// <summary>
        /// Recomputed on every enumeration from the live session list.
        /// </summary>
        public IEnumerable<ISession> MeaningfulSessions => Sessions.Where(s => s.IsMeaningful);

        public bool HasMeaningfulNonForeverAppSession => Sessions.Any(s =>
            s.IsMeaningful && s.IsApplication && !s.IsForeverSession);

        /// <summary>
        /// Sessions with a positive minute count must be logged off after being disconnected; zero
        /// or negative values are left out.
        /// </summary>
        public IEnumerable<ISession> SessionsToForceLogoffAfterDisconnection =>
            Sessions.Where(s => s.LogoffAfterDisconnectMins > 0);

        /// <summary>
        /// True when at least one meaningful session is a forever session.
        /// </summary>
        public bool HasMeaningfulForeverSession => Sessions.Where(s => s.IsMeaningful)
                                                            .Any(s => s.IsForeverSession);
        public bool BrokerSessionTimedOutWithForeverSessionExisting
        {
            get => brokerSessionTimedOutWithForeverSessionExisting;
            set => brokerSessionTimedOutWithForeverSessionExisting = value;
        }

        /// <summary>
        /// Builds new entitlement wrappers on every enumeration. An application-session entitlement
        /// counts when it has remotable assets or a tracked session with the same id has remotable
        /// content.
        /// </summary>
        public IEnumerable<IEntitlement> MeaningfulApplicationSessions => GetEntitlements()
            .Where(entitlement => entitlement.IsApplicationSession && 
                (entitlement.HasRemotableAssests ||
                    Sessions.Any(s => s.Id == entitlement.SessionId && s.HasRemotableContent)));

        public IEnumerable<ISession> MultiLaunchSessions => Sessions.Where(s => s.IsMultiLaunchMode);

        /// <summary>
        /// Returns a new list of wrappers on each call, so changes to the list itself do not reach
        /// the SDK.
        /// </summary>
        public IList<IEntitlement> GetEntitlements()
        {
            var entitlements = new List<IEntitlement>();
            foreach (var entitlement in ElbelixServer.GetEntitlements())
            {
                entitlements.Add(entitlementFactory.Create(this, entitlement));
            }
            return entitlements;
        }

        /// <summary>
        /// Copies the SDK folder names into a new list.
        /// </summary>
        public IList<string> GetEntitlementFolders()
        {
            var folders = new List<string>();
            foreach (var folder in ElbelixServer.GetEntitlementFolders())
            {
                folders.Add(folder);
            }
            return folders;
        }

        /// <summary>
        /// Passes the rename and the list of affected entitlement ids to the SDK, returning the
        /// SDK's result.
        /// </summary>
        public bool UpdateEntitlementFolder(string oldFolderName, string newFolderName, IList<string> entitlementIds)
        {
            return ElbelixServer.UpdateItemFolder(oldFolderName, newFolderName, entitlementIds);
        }

        public bool IsEntitlementFoldersEnabled => ElbelixServer.IsItemFoldersEnabled();

        /// <summary>
        /// A name or id the SDK does not know gives null instead of an empty wrapper.
        /// </summary>
        public IEntitlement LookupEntitlement(string idOrName)
        {
            var entitlement = ElbelixServer.LookupEntitlement(idOrName);
            return entitlement == null ? null : entitlementFactory.Create(this, entitlement);
        }

        public IEntitlement LookupEntitlementwithPattern(string name, string pattern)
        {
            var entitlement = ElbelixServer.LookupEntitlementwithPattern(name, pattern);

            return entitlement == null ? null : entitlementFactory.Create(this, entitlement);
        }

        /// <summary>
        /// Passes the mapped entitlement type to the SDK and wraps the result, or returns null when
        /// the SDK returns nothing.
        /// </summary>
        public IEntitlement RequireEntitlement(string id, string name, EntitlementType type)
        {
            var entitlement = ElbelixServer.RequireEntitlement(id, name, type.ToElbelixEntitlementType());
            if (entitlement != null)
            {
                return entitlementFactory.Create(this, entitlement);
            }
            return null;
        }

        /// <summary>
        /// Compares ids exactly; returns null when no tracked session matches.
        /// </summary>
        public ISession LookupSession(string id)
        {
            return Sessions.FirstOrDefault(session => session.Id == id);
        }

        public bool IsAnonymousAuthenticated => ElbelixServer.IsAnonymousAuthenticated;

        private SecureString samlArtifact;
        /// <summary>
        /// A value equal to the current one is not stored again. RequestLaunch reads the artifact
        /// once and then clears it.
        /// </summary>
        public SecureString SamlArtifact
        {
            set
            {
                if (samlArtifact?.EqualsTo(value) != true)
                {
                    samlArtifact = value;
                }
            }
            get => samlArtifact;
        }

        private bool isWS1Access = false;
        public bool IsWS1Access
        {
            get => isWS1Access;
            private set => isWS1Access = value;
        }

        public bool IsSamlAuthenticated => ElbelixServer.IsSamlAuthenticated;

        /// <summary>
        /// The getter creates the SDK object if needed, so the null check only covers a factory
        /// that returned null.
        /// </summary>
        public bool IsLoggedIn => ElbelixServer?.IsLoggedIn ?? false;

        public bool IsHideServerInfo => ElbelixServer.IsHideServerInfo;

        /// <summary>
        /// Turning it off disposes the scheduler and drops it for good; turning it on again does
        /// not create a new one.
        /// </summary>
        public bool EnforcedLaunchEnabled
        {
            get => enforcedLaunchEnabled;
            set
            {
                if (!value)
                {
                    entitlementActionScheduler?.Dispose();
                    entitlementActionScheduler = null;
                }
                enforcedLaunchEnabled = value;
            }
        }

        public bool HasPendingLaunch => ElbelixServer.HasPendingLaunch;

        public bool IsLaunchingFailed => ElbelixServer.IsLaunchingFailed;

        public string WorkspaceOneHostname
        {
            get => ElbelixServer.WorkspaceOneHostname;
            private set => ElbelixServer.WorkspaceOneHostname = value;
        }

        /// <summary>
        /// Pre-launch is refused for API, unattended, non-interactive and
        /// shortcut-install-then-quit runs, and for anonymous logins.
        /// </summary>
        public bool IsPreLaunchAllowed =>
            !(ParametricPreference?.ParametricType == ParametricType.API ||
            ParametricPreference?.Unattended == true ||
            ParametricPreference?.NonInteractive == true ||
            ParametricPreference?.InstallShortcutsThenQuit == true ||
            IsAnonymousAuthenticated);

        /// <summary>
        /// Policy wins when set; otherwise only an explicit parametric true turns it on.
        /// </summary>
        public bool SingleAutoConnectEnabled => groupPolicies.SingleAutoConnect ??
            (ParametricPreference?.SingleAutoConnect == true);

        /// <summary>
        /// Set to true by GetStuffBack before SSO is unlocked.
        /// </summary>
        public bool GetStuffBackConfirmed { get; set; }

        /// <summary>
        /// Worked out on each read from the user preference, the policies and the current
        /// parametric preference.
        /// </summary>
        public ApplicationReconnectBehavior AppReconnectBehavior =>
            AppReconnectBehaviorExtensions.CalculateAppReconnectBehavior(
                preference, groupPolicies, ParametricPreference);

        public IApplicationResumptionMonitor ApplicationResumptionMonitor => resumptionMonitor;

        public bool IsWs1Mode =>
            ElbelixServer.IsWs1Mode;

        public bool IsReauthAvailable => ElbelixServer.IsReauthAvailable;

        public string SignedInUPN => ElbelixServer.SignedInUser;

        public string SignedInUserName => ElbelixServer.SignedInUserName;

        /// <summary>
        /// True when any tracked session is a desktop, meaningful or not.
        /// </summary>
        public bool HasDesktopSession => Sessions.Any(s => s.IsDesktop);

        public IList<string> GetFavoriteList()
        {
            return ElbelixServer.GetFavoriteList();
        }

        public void SetFavoriteList(IList<string> favoriteList)
        {
            // The list is copied before being handed to the SDK.
            ElbelixServer.SetFavoriteList(favoriteList.ToList());
        }

        /// <summary>
        /// Kept in the SDK user preferences under a fixed key as the enum's text, and read back
        /// with ValueToRemoteProtocol.
        /// </summary>
        public RemoteProtocol? GlobalPreferredProtocol
        {
            get => ElbelixServer.GetUserPreference("globalPreferredProtocol")
                ?.ValueToRemoteProtocol();
            set => ElbelixServer.SetUserPreference("globalPreferredProtocol", value.ToString());
        }

        /// <summary>
        /// Stored as free text under its own key in the SDK user preferences.
        /// </summary>
        public string LastUsedViewType
        {
            get => ElbelixServer.GetUserPreference("lastUsedViewType");
            set => ElbelixServer.SetUserPreference("lastUsedViewType", value);
        }

        /// <summary>
        /// Read-only here; the value comes from the SDK user preference of the same name.
        /// </summary>
        public string LastUsedDesktop
        {
            get => ElbelixServer.GetUserPreference("lastUsedDesktop");
        }

        /// <summary>
        /// Recomputed by each RequestLaunch.
        /// </summary>
        public bool HideClientAfterLaunchSession { get; private set; }

        /// <summary>
        /// Passes the ids of the files to install to the SDK and returns whether it accepted them.
        /// </summary>
        public bool StartFileInstallation(IList<string> ids)
        {
            return ElbelixServer.StartFileInstallation(ids);
        }

        /// <summary>
        /// For example, ForcePrivateMode true outside the ElbelixId access mode gives true, while
        /// in that mode it is always false.
        /// </summary>
        private bool AutoSignOutWhenDisconnecting =>
            (groupPolicies.ForcePrivateMode == true || ServerPreference.AutoSignOutWhenDisconnecting) &&
            !IsWS1Access;

        /// <summary>
        /// Tears down per-connection state and returns the SDK's disconnect result, or false when
        /// no SDK object was ever created. The LoggedOut handler finishes the cycle later.
        /// </summary>
        public bool Disconnect(bool signOut = false)
        {
            logger.For().Info("The server {uri} is disconnecting...", Uri);
            // Set first, so sessions ending during the teardown do not trigger the
            // all-sessions-ended path.
            isDisconnecting = true;
            RemoveEventHandlers(elbelixServer);
            // Replaced before anything else reads it, so credentials recorded for this connection
            // are dropped.
            connection = new ServerConnection();
            // Stops the scheduler and cancels queued actions without the flag that CancelLogin
            // passes.
            entitlementActionScheduler?.Stop();
            entitlementActionScheduler?.CancelAll(false);
            ParametricPreference?.ClearSensitiveInfo();
            ServerPreference.LastRefreshToken = null;
            // Saved only when the server already has a stored record, so a server never saved is
            // not added by disconnecting.
            if (preference.FindServer(Uri) != null)
            {
                // save only if the server info are stored in prefenrece.
                preference.SaveServer(ServerPreference);
            }
            // Dropping the emitter lets the next login create a new one.
            shortcutsEmitter = null;
            // Signs out when the policy or preference requires it, or when the caller asks; either
            // one is enough.
            return elbelixServer?.Disconnect(AutoSignOutWhenDisconnecting || signOut) ?? false;
        }

        /// <summary>
        /// Records the confirmation before unlocking, so handlers run by the unlock can already see
        /// it.
        /// </summary>
        public void GetStuffBack()
        {
            GetStuffBackConfirmed = true;
            ElbelixServer.UnlockSSO();
        }

        /// <summary>
        /// Fills in an entitlement's launch settings from policy, parametric and saved preferences.
        /// Applications and application sessions use the farm record and a fixed multi-monitor
        /// layout; desktops use their own saved desktop record.
        /// </summary>
        private void PrepareLaunch(IEntitlement entitlement, IParametricPreference parametricPreference)
        {
            if (entitlement.IsApplication || entitlement.IsApplicationSession)
            {
                var supportedProtocols = entitlement.SupportedProtocols;
                // The protocol passes through GetSupportedProtocol three times: with the
                // parametric and server app preferences, then with the global preference, then
                // alone. A null result falls back to the entitlement default, or to Blast when the
                // default is Unknown.
                var preferredProtocol = supportedProtocols.GetSupportedProtocol(
                    parametricPreference?.AppProtocol, serverPreference.AppPreferredProtocol);
                preferredProtocol = supportedProtocols.GetSupportedProtocol(preferredProtocol, GlobalPreferredProtocol);

                entitlement.Protocol = supportedProtocols.GetSupportedProtocol(
                    preferredProtocol, null) ??
                    ((entitlement.DefaultProtocol == RemoteProtocol.Unknown) ? RemoteProtocol.Blast : entitlement.DefaultProtocol);

                // Applications always span the monitors chosen for applications, and the size is
                // computed from those same monitors.
                entitlement.DesktopLayout = DesktopLayout.MultiMonitor;
                entitlement.DesktopSize = monitorService
                    .CalcDisplaySize(preference.AppSelectedMonitors).ToDesktopSize();
                entitlement.Monitors = monitorService.ValidateMonitors(preference.AppSelectedMonitors);

                var farmPreference = serverPreference.GetFarm(entitlement.OriginId);
                // A saved multi-session choice is applied only when the entitlement allows
                // changing it; null leaves the entitlement as it is.
                if (entitlement.MultiLaunchChangeAllowed)
                {
                    var multiSessionEnabled = farmPreference?.GetMultiSessionEnabled(entitlement.Id);
                    if (multiSessionEnabled != null)
                    {
                        entitlement.IsMultiLaunchMode = (bool)multiSessionEnabled;
                    }
                }

                // Policy first, then the parametric preference, then the farm's saved flag.
                entitlement.AutoConnectUsbOnStartup = groupPolicies.AutoConnectUsbOnStartup ??
                    parametricPreference?.AutoConnectUsbOnStartup ?? farmPreference.AutoConnectUsbOnStartup;
                entitlement.AutoConnectUsbOnInsert = groupPolicies.AutoConnectUsbOnInsert ??
                    parametricPreference?.AutoConnectUsbOnInsert ?? farmPreference.AutoConnectUsbOnInsert;

                // The custom device list is used only when the feature is enabled, no auto-connect
                // flag is set by policy or parameters, and the farm flag is off. For example, a
                // null policy, null parameter and false farm flag apply the farm's
                // AutoConnectUsbDevicesOnStartup list.
                if (groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList) ||
                    (groupPolicies.AutoConnectUsbOnStartup != null || parametricPreference?.AutoConnectUsbOnStartup != null ||
                        farmPreference.AutoConnectUsbOnStartup))
                {
                    entitlement.SetAutoConnectUsbDevicesOnStartup(null);
                }
                else
                {
                    entitlement.SetAutoConnectUsbDevicesOnStartup(farmPreference.AutoConnectUsbDevicesOnStartup);
                }

                if (groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList) ||
                    (groupPolicies.AutoConnectUsbOnInsert != null || parametricPreference?.AutoConnectUsbOnInsert != null ||
                        farmPreference.AutoConnectUsbOnInsert))
                {
                    entitlement.SetAutoConnectUsbDevicesOnInsert(null);
                }
                else
                {
                    entitlement.SetAutoConnectUsbDevicesOnInsert(farmPreference.AutoConnectUsbDevicesOnInsert);
                }
            }
            else
            {
                // Desktops read their own saved record by entitlement id instead of a farm record.
                var desktopPreference = serverPreference.GetDesktop(entitlement.Id);
                // Layout order: policy, then parametric, then the desktop's saved layout.
                var layout = groupPolicies.DesktopLayout ?? parametricPreference?.DesktopLayout ?? desktopPreference.DesktopLayout;
                // Collaboration sessions do not use multi-monitor; that layout becomes full
                // screen.
                if (entitlement.IsCollaboration && layout == DesktopLayout.MultiMonitor)
                {
                    layout = DesktopLayout.Fullscreen;
                }
                // Parametric monitors win over the saved selection; ValidateMonitors below checks
                // whichever is chosen.
                var selectedMonitors = parametricPreference?.Monitors ?? desktopPreference.SelectedMonitors;

                // Protocol order: parametric desktop protocol, then the saved desktop protocol,
                // then the entitlement default.
                entitlement.Protocol = parametricPreference?.DesktopProtocol ??
                    desktopPreference.Protocol ?? entitlement.DefaultProtocol;
                entitlement.DesktopLayout = layout;
                entitlement.Monitors = monitorService.ValidateMonitors(selectedMonitors);
                entitlement.AutoConnectUsbOnStartup = groupPolicies.AutoConnectUsbOnStartup ??
                    parametricPreference?.AutoConnectUsbOnStartup ?? desktopPreference.AutoConnectUsbOnStartup;
                entitlement.AutoConnectUsbOnInsert = groupPolicies.AutoConnectUsbOnInsert ??
                    parametricPreference?.AutoConnectUsbOnInsert ?? desktopPreference.AutoConnectUsbOnInsert;
                
                // The same device-list rule as for applications, using the desktop record's flags
                // and lists.
                if (groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList) ||
                    (groupPolicies.AutoConnectUsbOnStartup != null || parametricPreference?.AutoConnectUsbOnStartup != null ||
                        desktopPreference.AutoConnectUsbOnStartup))
                {
                    entitlement.SetAutoConnectUsbDevicesOnStartup(null);
                }
                else
                {
                    entitlement.SetAutoConnectUsbDevicesOnStartup(desktopPreference.AutoConnectUsbDevicesOnStartup);
                }

                if (groupPolicies.IsFeatureDisabled(Features.UsbAutoConnectCustomList) ||
                    (groupPolicies.AutoConnectUsbOnInsert != null || parametricPreference?.AutoConnectUsbOnInsert != null ||
                        desktopPreference.AutoConnectUsbOnInsert))
                {
                    entitlement.SetAutoConnectUsbDevicesOnInsert(null);
                }
                else
                {
                    entitlement.SetAutoConnectUsbDevicesOnInsert(desktopPreference.AutoConnectUsbDevicesOnInsert);
                }

                // Save display/resolution setting to restore for Restore from Full Screen Multi-Monitor
                if (groupPolicies.LockedScreenSize.HasValue)
                {
                    // A locked size fixes the remote resolution and fits the window size to the
                    // last monitor used.
                    var size = new DesktopSize(groupPolicies.LockedScreenSize.Value.Width, groupPolicies.LockedScreenSize.Value.Height);
                    entitlement.DesktopSize = monitorService.GetWindowedDisplaySize(desktopPreference.LastMonitorIndex, size);
                    entitlement.RemoteResolution = size;
                    entitlement.RemoteSystemDPI = desktopPreference.RemoteSystemDPI;
                }
                else if (groupPolicies.AllowResolutionDpiSync == true)
                {
                    // With resolution and DPI sync allowed, the entitlement's preferred values are
                    // sent.
                    entitlement.RemoteResolution = entitlement.PreferredRemoteResolution;
                    entitlement.RemoteSystemDPI = entitlement.PreferredRemoteSystemDPI;
                }
                else
                {
                    // Otherwise the resolution saved for the desktop is used.
                    entitlement.RemoteResolution = new DesktopSize(desktopPreference.ResolutionWidth, desktopPreference.ResolutionHeight);
                    entitlement.RemoteSystemDPI = desktopPreference.RemoteSystemDPI;
                }

                // Skipped under a locked size, because that branch already set DesktopSize.
                if (!groupPolicies.LockedScreenSize.HasValue)
                {
                    // Parametric size first, otherwise the custom width and height saved for the
                    // desktop.
                    var size = parametricPreference?.DesktopSize ??
                        new DesktopSize(desktopPreference.CustomWidth, desktopPreference.CustomHeight);
                    entitlement.DesktopSize = CalcDesktopDisplaySize(
                            desktopPreference.LastMonitorIndex, layout, size, selectedMonitors);
                }
            }
        }

        /// <summary>
        /// Prepares and starts a launch, or queues it when SSO must first be unlocked. Returns
        /// false for a null entitlement and for a queued launch; otherwise it returns the result of
        /// Launch.
        /// </summary>
        public bool RequestLaunch(IEntitlement entitlement, IParametricPreference parametricPreference)
        {
            if (entitlement == null)
            {
                logger.For().Warn("The entitlement is null");
                return false;
            }
            logger.For().Debug("Launching {Entitlement}", entitlement.Name);
            // The policy value, when set, decides alone. Otherwise the launch parameters or the
            // server parameters must be true, or the user preference must be set; for example, a
            // null policy with the user preference true gives true.
            HideClientAfterLaunchSession = groupPolicies.HideClientAfterLaunchSession ??
                (parametricPreference ?? ParametricPreference)?.HideClientAfterLaunchSession
                    == true || preference.HideClientAfterLaunchSession;
            if (HideClientAfterLaunchSession)
            {
                logger.For().Trace("Hide client after launch session: GPO={0}, parametric preference for launching={1}, parametric preference for server ={2}, user preference={3}.", groupPolicies.HideClientAfterLaunchSession, parametricPreference?.HideClientAfterLaunchSession, ParametricPreference?.HideClientAfterLaunchSession, preference.HideClientAfterLaunchSession);
            }
            // Settings are prepared before any unlock check, so a queued request later launches an
            // entitlement that is already configured.
            PrepareLaunch(entitlement, parametricPreference);
            // The artifact is handed to the SDK and then cleared, so it is used by one launch
            // only.
            ElbelixServer.SamlArtifact = SamlArtifact?.ToPlainString();
            SamlArtifact?.Clear();
            // When UnlockSSO returns true, the launch is queued as a high-priority action carrying
            // the parametric preference, and no launch starts now.
            if (ElbelixServer.UnlockSSO())
            {
                eventAggregator.GetEvent<ServerUnlockingEvent>().Publish(this);
                this.RequestEntitlementAction(new EntitlementLaunchRequest(serverService)
                {
                    Entitlement = entitlement.Id,
                    HighPriority = true,
                    ParametricPreference = parametricPreference
                });
                return false;
            }
            // Only the direct-launch path reaches this clearing; the queued path hands the
            // preference on as it is.
            if (parametricPreference != null)
            {
                // Note: Clear the sensitive info contained in the parameter only (exclude currenct Server preference).
                parametricPreference.ClearSensitiveInfo();
            }
            return Launch(entitlement);
        }

        /// <summary>
        /// Launches with the protocol and settings already on the entitlement; it does not call
        /// PrepareLaunch itself.
        /// </summary>
        public bool Launch(IEntitlement entitlement)
        {
            logger.For().Debug("Start launching {Entitlement} with {Protocol}.", entitlement.Name, entitlement.Protocol.ToString());
            return ElbelixServer.Launch(entitlement.Raw<IElbelixEntitlement>());
        }

        /// <summary>
        /// Prepares with no parametric preference, so policy and saved preferences alone decide the
        /// pre-launch settings.
        /// </summary>
        public bool RequestPreLaunch(IEntitlement entitlement)
        {
            PrepareLaunch(entitlement, null);
            return ElbelixServer.PreLaunch(entitlement.Raw<IElbelixEntitlement>());
        }

        /// <summary>
        /// Cancels in the SDK, then tells serverService whether the cancellation may close the
        /// client.
        /// </summary>
        public void CancelLaunchItemConnect(bool canExitClient = true)
        {
            ElbelixServer.CancelLaunchItemConnect();
            serverService.EntitlementLaunchCancelled(this, canExitClient);
        }

        /// <summary>
        /// Asks the SDK to retry the current launch item.
        /// </summary>
        public void RetryLaunch()
        {
            ElbelixServer.RetryLaunch();
        }

        /// <summary>
        /// Sizes a desktop window for the chosen layout. Full screen uses the bounds of the monitor
        /// at the index, or of the primary monitor.
        /// </summary>
        private DesktopSize CalcDesktopDisplaySize(
            int monitorIndex,
            DesktopLayout desktopLayout,
            DesktopSize desktopSize,
            IList<int> selectedMonitors)
        {
            // An unmatched layout, such as MultiMonitor, spans the selected monitors.
            return desktopLayout switch
            {
                DesktopLayout.WindowSmall => monitorService
                    .GetSmallDisplaySize(monitorIndex),
                DesktopLayout.WindowLarge => monitorService
                    .GetLargeDisplaySize(monitorIndex),
                DesktopLayout.Windowed => monitorService
                    .GetWindowedDisplaySize(monitorIndex, desktopSize),
                DesktopLayout.Fullscreen => monitorService
                    .AtOrPrimary(monitorIndex).Bounds.ToDesktopSize(),
                _ => monitorService.CalcDisplaySize(selectedMonitors).ToDesktopSize(),
            };
        }

        /// <summary>
        /// The desktop reset, restart and logoff calls below pass the entitlement id to the SDK and
        /// return its result.
        /// </summary>
        public bool ResetDesktop(string entitlementId)
        {
            return ElbelixServer.ResetDesktop(entitlementId);
        }

        public bool RestartDesktop(string entitlementId)
        {
            return ElbelixServer.RestartDesktop(entitlementId);
        }

        public bool LogoffDesktop(string entitlementId)
        {
            return ElbelixServer.LogoffDesktop(entitlementId);
        }

        public bool LogoffDesktopAndReconnect(string entitlementId)
        {
            return ElbelixServer.LogoffDesktopAndReconnect(entitlementId);
        }

        /// <summary>
        /// AuthenticationCanceled only tells the SDK; CancelLogin adds the disconnect or re-auth
        /// cleanup around it.
        /// </summary>
        public void AuthenticationCanceled()
        {
            ElbelixServer.AuthenticationCanceled();
        }

        public bool ContinueAuthentication()
        {
            return ElbelixServer.ContinueAuthentication();
        }

        /// <summary>
        /// Clears parametric secrets before submitting; unlike SubmitWindowsPassword, it records no
        /// user or domain on the connection.
        /// </summary>
        public bool SubmitKioskWindowsPassword(string user, SecureString password, string domain)
        {
            ParametricPreference?.ClearSensitiveInfo();
            return ElbelixServer.SubmitKioskWindowsPassword(user, password, domain);
        }

        /// <summary>
        /// The user and domain are recorded on the connection so the LoggedIn handler can save them
        /// as the last used.
        /// </summary>
        public bool SubmitWindowsPassword(string user, SecureString password, string domain)
        {
            this.ServerConnection.UserName = user;
            this.ServerConnection.DomainName = domain;
            ParametricPreference?.ClearSensitiveInfo();
            return ElbelixServer.SubmitWindowsPassword(user, password, domain);
        }

        /// <summary>
        /// Passes the old, new and confirmation passwords straight to the SDK without recording
        /// anything on the connection.
        /// </summary>
        public bool SubmitWindowsPasswordChange(string user, SecureString oldPassword, SecureString newPassword, SecureString confirm)
        {
            return ElbelixServer.SubmitWindowsPasswordChange(user, oldPassword, newPassword, confirm);
        }

        /// <summary>
        /// The RSA user is recorded so AuthenticationRequired and LoggedIn can save it.
        /// </summary>
        public bool SubmitSecurIdPasscode(string user, SecureString passcode)
        {
            this.ServerConnection.RsaUserName = user;
            return ElbelixServer.SubmitSecurIdPasscode(user, passcode);
        }

        public bool SubmitSecurIdNextTokencode(SecureString nextTokencode)
        {
            return ElbelixServer.SubmitSecurIdNextTokencode(nextTokencode);
        }

        public bool SubmitSecurIdPinChange(SecureString newPin, SecureString confirmPin)
        {
            return ElbelixServer.SubmitSecurIdPinChange(newPin, confirmPin);
        }

        /// <summary>
        /// The smart card, anonymous and auth URL calls below pass their arguments straight to the
        /// SDK without changing local state.
        /// </summary>
        public bool SubmitAnonymousLogin(string user)
        {
            return ElbelixServer.SubmitAnonymousLogin(user);
        }

        public bool SubmitSmartCardAuth(SecureString pin, string usernameHint)
        {
            return ElbelixServer.SubmitSmartCardAuth(pin, usernameHint);
        }

        public bool RequestAuthUrl(string redirectUrl, string tenantDomain)
        {
            return ElbelixServer.RequestAuthUrl(redirectUrl, tenantDomain);
        }

        /// <summary>
        /// The tenant domain is recorded on the connection so LoggedIn saves it as the last domain.
        /// </summary>
        public bool SubmitOAuthCode(string code, string tenantDomain,
                                  string redirectUri, int version)
        {
            this.ServerConnection.DomainName = tenantDomain;
            return ElbelixServer.SubmitOAuthCode(code, tenantDomain, redirectUri, version);
        }

        /// <summary>
        /// Also called from the AuthenticationRequired handler, where the token may be null.
        /// </summary>
        public bool SubmitOAuthRefreshToken(SecureString token, string tenantDomain)
        {
            this.ServerConnection.DomainName = tenantDomain;
            return ElbelixServer.SubmitOAuthRefreshToken(token, tenantDomain);
        }

        /// <summary>
        /// Only non-empty values are revoked; the value is logged in masked form and then cleared.
        /// </summary>
        public void RevokeOta(SecureString ota)
        {
            if (ota?.Length > 0)
            {
                ElbelixServer?.RevokeOta(ota);
                logger.For().Trace("The OTA {Ota} is revoked.", ota.ToPlainString().MaskMiddle(4, "****"));
                ota.Clear();
            }
        }

        /// <summary>
        /// Queues an action on the scheduler; with no scheduler the request is only logged.
        /// </summary>
        public void RequestEntitlementAction(IEntitlementAction request)
        {
            // A new launch first cancels a launch that failed, without letting that cancellation
            // close the client.
            if (request is EntitlementLaunchRequest && IsLaunchingFailed)
            {
                CancelLaunchItemConnect(false);
            }
            logger.For().Info(
                "Request action {Action} for '{Entitlement}' on '{ServerUri}'", request.GetType().Name,
                request.Entitlement, Uri);
            entitlementActionScheduler?.RequestAction(request);
        }

        /// <summary>
        /// Cancels every queued action without the flag used for cancelled re-authentication.
        /// </summary>
        public void CancelEntitlementActions()
        {
            logger.For().Debug(
                "Cancel all entitlement actions on '{ServerUri}'.", Uri);
            entitlementActionScheduler?.CancelAll(false);
        }

        /// <summary>
        /// Asks the scheduler to work through its queue; nothing happens without a scheduler.
        /// </summary>
        public void ProcessEntitlementRequest()
        {
            logger.For().Debug(
                "Process entitlement request on '{ServerUri}'.", Uri);
            entitlementActionScheduler?.Process();
        }

        /// <summary>
        /// The auto-connect getter and setter pass the entitlement id straight to the SDK.
        /// </summary>
        public bool IsAutoConnectTo(string id)
        {
            return ElbelixServer.IsAutoConnectTo(id);
        }

        public void SetAutoConnect(string id, bool autoConnect)
        {
            ElbelixServer.SetAutoConnectTo(id, autoConnect);
        }

        public bool IsShortcutsConfigured()
        {
            return ElbelixServer.IsShortcutsConfigured();
        }

        /// <summary>
        /// Installs the shortcuts saved for this server; the result arrives through the
        /// ShortcutsInstalled handler.
        /// </summary>
        public void InstallShortcuts()
        {
            ElbelixServer.InstallShortcutsAsync(new ElbelixShortcuts(serverPreference.Shortcuts));
        }

        /// <summary>
        /// The synchronous and asynchronous uninstall both use the saved shortcut set.
        /// </summary>
        public void UninstallShortcuts()
        {
            logger.LogDebug($"Uninstall shortcuts for server {Uri}");
            ElbelixServer.UninstallShortcuts(new ElbelixShortcuts(serverPreference.Shortcuts));
        }

        public void UninstallShortcutsAsync()
        {
            logger.LogDebug($"Uninstall shortcuts async for server {Uri}");
            ElbelixServer.UninstallShortcutsAsync(new ElbelixShortcuts(serverPreference.Shortcuts));
        }

        /// <summary>
        /// Records the answer and stops further prompts; these changes stay in memory until
        /// something saves the preference. Shortcuts are installed only when allowed.
        /// </summary>
        public void UserConfirmedShortcutsInstall(bool allowed)
        {
            ServerPreference.InstallShortcutEnabled = allowed;
            ServerPreference.InstallShortcutPrompt = false;
            if (allowed)
            {
                InstallShortcuts();
            }
        }

        /// <summary>
        /// Converts the saved file-redirection settings into the SDK's collection, keyed by
        /// application id, with each extension name mapped to its display name.
        /// </summary>
        private ElbelixAppExtensions ConvertToElbelixAppExtensionsForSDK(IFileRedirection fr)
        {
            var appExtensions = new ElbelixAppExtensions();
            foreach (var appExtInfo in fr?.AppExtensionInfos)
            {
                ElbelixAppExtension hAppExt = new ElbelixAppExtension();
                hAppExt.ApplicationId = appExtInfo.AppId;
                hAppExt.ApplicationName = appExtInfo.AppName;
                foreach (var ext in appExtInfo.Extensions)
                {
                    hAppExt.Extensions.Add(ext.Name, ext.DisplayName);
                }
                appExtensions.Add(hAppExt.ApplicationId, hAppExt);
            }

            return appExtensions;
        }

        /// <summary>
        /// Reverse of the SDK conversion: rebuilds the saved file-redirection settings from what
        /// the SDK reports.
        /// </summary>
        private void SaveElbelixAppExtensionsToPref(ElbelixAppExtensions appExtensions)
        {
            var appExtInfos = new List<IAppExtensionInfo>();
            foreach(var pair in appExtensions)
            {
                var hAppExt = pair.Value;
                var exts = new List<IAppExtension>();
                foreach(var ext in hAppExt.Extensions)
                {
                    exts.Add(new AppExtension(ext.Key, ext.Value));
                }
                appExtInfos.Add(new AppExtensionInfo(hAppExt.ApplicationId, hAppExt.ApplicationName, exts));
            }
            var fileRedirection = new FileRedirection(appExtInfos);
            serverPreference.FileRedirection = fileRedirection;
            // Saved only when the server already has a stored record.
            if (preference.FindServer(Uri) != null)
            {
                // save only if the server info are stored in prefenrece.
                preference.SaveServer(serverPreference);
            }
        }

        /// <summary>
        /// Registration needs sharing and file redirection allowed by policy, redirection turned on
        /// for the server, and a run that is not unattended.
        /// </summary>
        public void RegisterAppAssociations()
        {
            if (groupPolicies.DisableSharing != true && groupPolicies.DisableFileRedirection != true &&
                serverPreference.IsFileRedirEnabled && ParametricPreference?.Unattended != true)
            {
                logger.LogDebug($"Register AppAssociations for server {this.Uri}");
                ElbelixServer.RegisterAppAssociations(ConvertToElbelixAppExtensionsForSDK(serverPreference.FileRedirection));
            }
        }

        /// <summary>
        /// The same checks as RegisterAppAssociations, but the SDK call does not wait; the
        /// AllIconsReady handler uses this form.
        /// </summary>
        public void RegisterAppAssociationsAsync()
        {
            if (groupPolicies.DisableSharing != true && groupPolicies.DisableFileRedirection != true &&
                serverPreference.IsFileRedirEnabled && ParametricPreference?.Unattended != true)
            {
                logger.LogDebug($"Register AppAssociations async for server {this.Uri}");
                ElbelixServer.RegisterAppAssociationsAsync(ConvertToElbelixAppExtensionsForSDK(serverPreference.FileRedirection));
            }
        }

        /// <summary>
        /// Unregisters only when any saved associations exist; the result arrives through
        /// AppAssociationUnregistered.
        /// </summary>
        public void UnregisterAppAssociations()
        {
            if (serverPreference.FileRedirection.AppExtensionInfos.Any())
            {
                logger.LogDebug($"Unregister AppAssociations for server {this.Uri}");
                ElbelixServer.UnregisterAppAssociations(ConvertToElbelixAppExtensionsForSDK(serverPreference.FileRedirection));
            }
        }

        /// <summary>
        /// Asynchronous form of UnregisterAppAssociations, with the same check for saved
        /// associations.
        /// </summary>
        public void UnregisterAppAssociationsAsync()
        {
            if (serverPreference.FileRedirection.AppExtensionInfos.Any())
            {
                logger.LogDebug($"Unregister AppAssociations async for server {this.Uri}");
                ElbelixServer.UnregisterAppAssociationsAsync(ConvertToElbelixAppExtensionsForSDK(serverPreference.FileRedirection));
            }
        }

        /// <summary>
        /// Queues a refresh through the scheduler, unlike RefreshLaunchItemList, which asks the SDK
        /// at once.
        /// </summary>
        public void RequestRefreshLaunchItemList(bool forcibly)
        {
            entitlementActionScheduler?.RequestAction(new EntitlementRefreshRequest(forcibly));
            eventAggregator.GetEvent<EntitlementRefreshEvent>().Publish(this);
        }

        public void RefreshLaunchItemList()
        {
            ElbelixServer.RefreshLaunchItemList();
        }

        /// <summary>
        /// Stops resumption, forces a list refresh, and starts the reset of application sessions
        /// unless one is already running.
        /// </summary>
        public void ResetAllApplicationSessions()
        {
            resumptionMonitor?.CacnelAppResumption();
            RequestRefreshLaunchItemList(true);

            // Created once and reused, so IsInProcess keeps its value between calls.
            if (resetApplicationEmitter == null)
            {
                resetApplicationEmitter = new ResetApplicationSessionEmitter(eventAggregator);
            }

            // Client UI(app launcher) is cleared but client core may still have in-process resetting events.
            // In this case, we just prevent from new resetting events; Otherwise, resetting events may submit again.
            if (!resetApplicationEmitter.IsInProcess)
            {
                resetApplicationEmitter.IsInProcess = true;
                resetApplicationEmitter.ResetApplicationSessions();
            }
        }

        /// <summary>
        /// Resets one application session by id directly in the SDK, outside the emitter's
        /// in-process guard.
        /// </summary>
        public void ResetAppSession(string id)
        {
            ElbelixServer.ResetAppSession(id);
        }

        /// <summary>
        /// Returns false when no resumption monitor exists, such as before login or on unattended
        /// runs.
        /// </summary>
        public bool ShouldShowResumptionPrompt()
        {
            return resumptionMonitor?.ShouldShowResumptionPrompt() ?? false;
        }

        /// <summary>
        /// A null argument counts as a first login and leads to a full disconnect.
        /// </summary>
        public void CancelLogin(bool? isReAuthentication)
        {
            AuthenticationCanceled();

            // For the use case of re-auth for WS1 V3 access (non-work session use case), if user cancel the authentication
            // prompt(such as Work Session locked), we should cancel. Otherwise, the canceling auth should not close the 
            // client because the existing app launches workflows are okay to run.
            if (isReAuthentication != true)
            {
                Disconnect();
            }
            else
            {
                // The scheduler is gone once enforced launch has been disabled.
                entitlementActionScheduler?.CancelAll(true);
                // The re-auth path keeps the connection and instead cancels queued actions, the
                // launch in progress, and the pending SSO unlock.
                logger.For().Debug("The entitlement actions are also canceled because of the re-auth is canceled.");

                // Passing false keeps the client open while the cancelled launch is cleaned up.
                CancelLaunchItemConnect(false);

                // Re-auth has started without user, so cancel it. This should raise a
                // ServerReAuthCanceledEvent.
                ElbelixServer.CancelUnlockSSO();

                // Publish a dedicated event in case someone needs to be informed of this
                // because of their appSessionCanceled event handling. Added for forcing to
                // handle this even outside of the current view. See bug SVOCV-12103.
                eventAggregator.GetEvent<ServerReAuthCanceledEvent>().Publish(this);
                // Runs after the dedicated event, so listeners of that event act before
                // serverService handles the cancel.
                serverService.Cancelled();
            }
        }

        /// <summary>
        /// Reports connecting first, then disconnects when there is no secondary connection or it
        /// declines to proceed.
        /// </summary>
        public void ProceedToConnection(ISecondaryConnection secondaryConnection)
        {
            serverService.Connecting(this);
            if (!(secondaryConnection?.Proceed() ?? false))
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Uses the field, so this does nothing when no SDK object exists.
        /// </summary>
        public void UnlockDesktop(string session, string ticket, SecureString secret)
        {
            elbelixServer?.UnlockDesktop(session, ticket, secret);
        }

        /// <summary>
        /// Adds the id once only, then pushes the whole list to the SDK.
        /// </summary>
        public void AddShadowSession(string sessionId)
        {
            if (shadowSessions == null)
            {
                shadowSessions = new List<string>();
            }
            if (!shadowSessions.Contains(sessionId))
            {
                shadowSessions.Add(sessionId);
            }
            ElbelixServer.CollaborationSessions = shadowSessions;
        }

        /// <summary>
        /// Removing an id not present leaves the list unchanged, but the list is still pushed to
        /// the SDK.
        /// </summary>
        public void RemoveShadowSession(string sessionId)
        {
            shadowSessions?.Remove(sessionId);
            ElbelixServer.CollaborationSessions = shadowSessions;
        }

        /// <summary>
        /// False when no shadow session was ever added.
        /// </summary>
        public bool ContainsShadowSession(string sessionId)
        {
            return shadowSessions?.Contains(sessionId) == true;
        }

        /// <summary>
        /// Uses the field, so the SDK object must already exist, which it does after Connect or
        /// after any member that reads ElbelixServer.
        /// </summary>
        public void RequestGetAuthStatus()
        {
            elbelixServer.RequestGetAuthStatus();
        }

        /// <summary>
        /// Also reads the field directly; a null result from the SDK gives an empty list.
        /// </summary>
        public IList<IInstallationFileInfo> GetInstallationFileInfo()
        {
            var files = new List<IInstallationFileInfo>();
            var installationFileInfo = elbelixServer.GetInstallationFileInfo();
            if (installationFileInfo != null)
            {
                foreach (var file in installationFileInfo)
                {
                    files.Add(installationFileInfoFactory.Create(file));
                }
            }

            return files;
        }

        /// <summary>
        /// The three tunnel handlers forward the error text to serverService; disconnect,
        /// reconnect-disallowed and general tunnel errors share the log-off path.
        /// </summary>
        private void OnTunnelNetworkInterrupted(string error)
        {
            serverService.TunnelNetwworkInterrupted(this, error);
        }

        private void OnTunnelSocketError(string error)
        {
            serverService.TunnelSocketError(this, error);
        }

        private void OnTunnelDisconnectAndLogOff(string error)
        {
            serverService.TunnelDisconnectAndLogOff(this, error);
        }
    }
}

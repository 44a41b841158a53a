/*
 * Coordinates the client's servers: it keeps one cached IServer per authority Uri built through
 * the factory, tracks the current server, and turns server callbacks into Prism events on the
 * aggregator. Connection requests that arrive before Startup, or that target a server other than
 * Current, are held in pendingActions. Startup and LoggedOut then drain that queue one action at a
 * time, so a disconnect and its logout are what let the next queued connection run. Error
 * callbacks such as compliance, timeout, version or network failures enqueue a confirmation and
 * then disconnect, so the confirmation runs from LoggedOut. IsBackground, which
 * IsBackgroundEnforced can pin to true, decides whether the client hides, quits or shows its
 * logged-out view when sessions end or logout completes.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Requests;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

namespace EvteTo.Elbelix.Client.Models.Services {
  /// <summary>
  /// Multiple server management service
  /// </summary>
  public class ServerService : IServerService {
    private readonly IApplication app;
    private readonly IEventAggregator eventAggregator;
    private readonly IStringLocalizer localizer;
    private readonly ILogger logger;
    private readonly IGroupPolicies groupPolicies;
    private readonly IPreference preference;
    private readonly IProcessIdentity processIdentity;
    private readonly IServerFactory serverFactory;

    /// <summary>
    /// Backing field for IsBackground; while IsBackgroundEnforced is true, every assignment stores
    /// true.
    /// </summary>
    private bool isBackground;
    /// <summary>
    /// Set once by Startup and never cleared in this class; until it is set, RequestConnect queues
    /// requests instead of connecting.
    /// </summary>
    private bool isReady;
    /// <summary>
    /// FIFO of deferred work, holding both connection requests and confirmation prompts;
    /// ProcessPendingAction invokes at most one entry per call, and CancelPendingActions empties
    /// it.
    /// </summary>
    private readonly Queue<IServerAction> pendingActions = new();
    /// <summary>
    /// Cache keyed by the Uri returned from Authority() in Resolve. Release removes by server.Uri,
    /// which finds the entry only when that Uri equals the key.
    /// </summary>
    private Dictionary<Uri, IServer?> servers = new();

    /// <summary>
    /// Logger, policies and preference are taken from app. The ShutdownEvent handler runs
    /// Shutdown(true) on the UI thread, so a broadcast shutdown always drops the pending actions.
    /// </summary>
    public ServerService(IApplication app, IEventAggregator eventAggregator, IServerFactory serverFactory, IProcessIdentity processIdentity, IStringLocalizer localizer) {
      this.app = app;
      logger = app.GetLogger<ServerService>();
      groupPolicies = app.Policies;
      preference = app.Preference;
      this.eventAggregator = eventAggregator;
      this.serverFactory = serverFactory;
      this.processIdentity = processIdentity;
      this.localizer = localizer;
      eventAggregator.GetEvent<ShutdownEvent>().Subscribe(() => {
        Shutdown(true);
      }, ThreadOption.UIThread);
    }

    /// <summary>
    /// Connecting assigns it and LoggedOut resets it to null; RequestConnect, Shutdown and
    /// Cancelled branch on whether it is null.
    /// </summary>
    public IServer? Current { get; set; }

    public bool IsBackgroundEnforced { get; set; }

    public bool IsBackground {
      get { return isBackground; }
      // Example: with IsBackgroundEnforced true, setting false still stores true. Changing
      // IsBackgroundEnforced later does not alter the stored value until the next set.
      set { isBackground = IsBackgroundEnforced || value; }
    }

    /// <inheritdoc />
    public IList<IServer> GetAll() {
      // Builds a fresh list in preference order; each entry comes from Resolve, so repeated calls
      // return the same cached IServer instances rather than new ones.
      List<IServer> servers = new();
      foreach (IServerPreference s in preference.Servers) {
        IServer server = Resolve(s.Uri);
        servers.Add(server);
      }

      return servers;
    }

    /// <inheritdoc />
    public void Startup() {
      // Makes Startup idempotent: a second call changes no preferences and does not drain the
      // queue again.
      if (isReady) {
        return;
      }
      isReady = true;
      logger.For().Debug("The service is ready to serve.");

      // Configure the global default server in the load sequence to avoid sporadic startup issues.
      String defaultServer = groupPolicies.DefaultServer;
      // Runs only when the policy value is non-blank and Compare reports that it differs from the
      // stored global default, so an unchanged policy skips rewriting the server preferences.
      if (preference.GlobalDefaultServer.Compare(defaultServer) != 0 && !string.IsNullOrWhiteSpace(defaultServer)) {
        preference.GlobalDefaultServer = defaultServer;
        var servers = defaultServer.Split(";", StringSplitOptions.RemoveEmptyEntries);
        // Example: "a;b;c" splits into a, b, c and is reversed to c, b, a, so the first policy
        // entry is the last one saved.
        Array.Reverse(servers); // Save the server preference of the first item of DefaultServer policy at last

        foreach (var server in servers) {
          // Entries are trimmed first; any entry that BuildHttpsUri cannot turn into a Uri is
          // skipped without logging.
          Uri? address = server.Trim().BuildHttpsUri();
          if (address != null) {
            IServerPreference serverPreference = preference.LoadServer(address);
            preference.SaveServer(serverPreference);
          }
        }
      }

      // With an empty queue, ServerLoggedOutEvent is published with a null server. Otherwise the
      // head action runs, for example a RequestConnect that was queued because the service was not
      // yet ready.
      if (!pendingActions.Any()) {
        eventAggregator.GetEvent<ServerLoggedOutEvent>().Publish(null);
      } else {
        ProcessPendingAction();
      }

      // The comparison with true means only an explicit true in either policy triggers the
      // cleanup. The returned tasks are not awaited.
      if (groupPolicies.DisableSharing == true || groupPolicies.DisableFileRedirection == true) {
        // Remove desktop entries in local desktop environment
        foreach (IServer server in GetAll()) {
          // The SDK unregisters asynchronously, so Startup doesn't wait for the unregistration to
          // finish.
          server.UnregisterAppAssociationsAsync();
        }
      }
    }

    /// <inheritdoc />
    public void Cancelled() {
      // Acts only in background. With no meaningful sessions it disconnects, and the later
      // LoggedOut quits because the client is in background. With sessions it hides the window
      // again.
      if (!IsBackground) {
        logger.For().Info("The client is not in background.");
      } else if (Current == null) {
        logger.For().Warn("The current server is already invalid.");
      } else if (!Current.MeaningfulSessions.Any()) {
        logger.For().Info("The client is in background with no sessions. Will quit after logged out.");
        Current.Disconnect();
      } else {
        logger.For().Info("The client has meaningful sessions. Will hide client again.");
        eventAggregator.GetEvent<ClientHideEvent>().Publish();
      }
    }

    /// <inheritdoc />
    public bool Shutdown(bool forcibly) {
      // Setting background first makes LoggedOut publish ClientQuitEvent once the Disconnect below
      // finishes logout. The method returns false only when the shutdown is not forced and Current
      // still has meaningful sessions.
      IsBackground = true;
      if (forcibly) {
        logger.For().Info("The client is forcibly shutting down, clear all pending actions...");
        // With the queue empty, ProcessPendingAction returns false in LoggedOut, so the client
        // quits instead of starting a queued connection.
        pendingActions.Clear();
      } else {
        logger.For().Info("The client is about to shutdown...");
      }

      if (Current == null) {
        logger.For().Info("The client has no connection. Will quit immediately.");
        eventAggregator.GetEvent<ClientQuitEvent>().Publish();
      } else if (!Current.MeaningfulSessions.Any()) {
        logger.For().Info("The server {uri} has no session. Will quit after logged out.", Current?.Uri);
        Current.Disconnect();
      } else if (forcibly) {
        logger.For().Info("The server {uri} has sessions. But will quit forcedly after logged out.", Current?.Uri);
        Current.Disconnect();
      } else {
        logger.For().Info("The server {uri} has sessions. Will keep the server running in background.", Current?.Uri);
        return false;
      }

      return true;
    }

    /// <inheritdoc />
    public void Uninstall() {
      foreach (var server in GetAll()) {
        server.UnregisterAppAssociations();
        server.UninstallShortcuts();
      }
    }

    /// <inheritdoc />
    public IServer? Resolve(Uri? uri) {
      // A null uri yields null. Otherwise every uri that maps to the same Authority() value shares
      // one IServer; the first lookup creates it through the factory and caches it.
      if (uri == null) {
        return null;
      }

      Uri authority = uri.Authority();
      IServer server;
      if (servers.ContainsKey(authority)) {
        server = servers[authority]!;
      } else {
        server = serverFactory.Create(authority)!;
        servers.Add(authority, server);
      }

      return server;
    }

    /// <inheritdoc />
    public void Release(IServer? server) {
      // A null server throws a NullReferenceException through the forgiving dereference; a Uri not
      // in the cache leaves it unchanged.
      servers.Remove(server!.Uri);
    }

    /// <inheritdoc />
    public bool RequestConnect(IServerAction connectRequest) {
      // Returns false only when the request was queued because Startup has not run yet. It returns
      // true in every other path, including when the request is queued behind a disconnect.
      var server = connectRequest.Server;
      var parametricPreference = connectRequest.ParametricPreference;
      logger.For().Info("Request connection to {server} by {parametricType}", server.Uri, parametricPreference?.ParametricType ?? ParametricType.URI);

      if (!isReady) {
        logger.For().Debug("Enqueue the connection to pending actions due to the service is not ready yet.");
        pendingActions.Enqueue(connectRequest);
        return false;
      }

      // With no current server, Connect runs on the UI thread, and any entitlement action is
      // requested right after Connect is called.
      if (Current == null) {
        logger.For().Info("No existing connection, request connection directly.");
        app.RunOnUIThread(() => {
          server.Connect(parametricPreference);
          if (connectRequest.EntitlementAction != null) {
            server.RequestEntitlementAction(connectRequest.EntitlementAction);
          }
        });
      }
      else {
        // allow new connection if server is secondary URI
        var isSecondaryUri = false;
        // The secondary-URI check runs only while the advanced add-server feature is not disabled;
        // otherwise isSecondaryUri stays false.
        if (!groupPolicies.IsFeatureDisabled(Features.FEATURE_ADVANCE_ADD_SERVER)) {
          isSecondaryUri = server.ServerPreference.IsSecondaryUri(Current.Uri);
        }

        // Because && binds tighter than ||, this reads as (a different Uri that is not secondary)
        // or (a different user). Example: the same Uri with IsSameUser false still takes this
        // branch. The request is queued before the disconnect so that LoggedOut, which clears
        // Current, finds it and connects directly.
        if (Current.Uri != server.Uri && !isSecondaryUri || !Current.ServerConnection.IsSameUser(connectRequest.ParametricPreference)) {
          logger.For().Info("It is different connection, request connection after disconnecting the existing.");
          pendingActions.Enqueue(connectRequest);
          app.RunOnUIThread(() => {
            RequestDisconnect(Current, signOut: false);
          });
        } else {
          // Same server and user: the existing connection is reused, and the entitlement action
          // goes to Current rather than to the request's server.
          if (connectRequest.EntitlementAction != null) {
            Current.RequestEntitlementAction(connectRequest.EntitlementAction);
          }

          // The branches are checked in order: not logged in shows the client, no entitlements yet
          // only logs, a request without an entitlement shows the client unless the server is in
          // Ws1 mode, and any other case publishes EntitlementRequestEvent for Current.
          if (!Current.IsLoggedIn) {
            logger.For().Debug("The server {ServerUri} is not logged in.", Current.Uri);
            ShowClient(); // let user complete login process
          } else if (!Current.GetEntitlements().Any()) {
            logger.For().Debug("The entitlements of server {ServerUri} are not received.", Current.Uri);
          } else if (connectRequest.EntitlementAction == null && !server.IsWs1Mode) {
            logger.For().Debug("Current request does not contain entitlement item, bring main window to foreground.");
            ShowClient(); // let user select a entitlement
          } else {
            logger.For().Debug("ServerService.RequestConnect Publish EntitlementRequestEvent.");
            eventAggregator.GetEvent<EntitlementRequestEvent>().Publish(Current);
          }
        }
      }

      return true;
    }

    /// <inheritdoc />
    public void RequestDisconnect(IServer server, Boolean signOut = false) {
      // Only publishes the request; the disconnect itself is carried out by whoever subscribes to
      // ServerDisconnectRequestEvent.
      eventAggregator.GetEvent<ServerDisconnectRequestEvent>().Publish(new ServerDisconnectRequestEventArgs {
        Server = server,
        SignOut = signOut
      });
    }

    /// <inheritdoc />
    public bool ProcessPendingAction() {
      // Dequeues the head only and returns its Invoke result. LoggedOut treats false as "nothing
      // pending", which leads to quitting or to the logged-out view.
      if (pendingActions.Any()) {
        logger.For().Debug("Process pending action now.");
        return pendingActions.Dequeue().Invoke();
      }

      // Delay to process entitlement request to cater the session re-launch
      logger.For().Debug("Process pending action later.");
      // With an empty queue, Current is asked on the UI thread to process its entitlement request,
      // and the method returns false whatever that does.
      app.RunOnUIThread(() => {
        Current?.ProcessEntitlementRequest();
      });
      return false;
    }

    /// <inheritdoc />
    public void CancelPendingActions() {
      // Entitlement actions are cancelled on each queued action's server before the queue is
      // cleared; actions with a null Server are skipped.
      foreach (var action in pendingActions) {
        action.Server?.CancelEntitlementActions();
      }
      pendingActions.Clear();
    }

    /// <inheritdoc />
    public void RequestEntitlementAction(IEntitlementAction request) {
      // Without a current server, the action is dropped and only a warning naming its type and
      // entitlement is logged.
      if (Current != null) {
        Current.RequestEntitlementAction(request);
      } else {
        logger.For().Warn("Ignore an entitlement action ({action}: {entitlement}) due to the current server is null.",
            request.GetType().Name, request.Entitlement);
      }
    }

    /// <inheritdoc />
    public void DeleteServer(IServer server) {
      // The two unregistration calls are not awaited. The preference is removed before
      // ServersChangedEvent is published, so a subscriber calling GetAll no longer sees the
      // server.
      server.UnregisterAppAssociationsAsync();
      server.UninstallShortcutsAsync();
      preference.RemoveServer(server.Uri);
      Release(server);
      eventAggregator.GetEvent<ServersChangedEvent>().Publish();
    }

    /// <inheritdoc />
    public void AuthenticationRequired(IAuthenticationScreen authenticationScreen) {
      eventAggregator.GetEvent<ServerAuthenticateEvent>().Publish(authenticationScreen);
    }

    /// <inheritdoc />
    public void Authenticating(IServer server) {
      eventAggregator.GetEvent<ServerAuthenticatingEvent>().Publish(new ServerAuthenticatingEventArgs {
        Server = server,
      });
    }

    /// <inheritdoc />
    public void OnFileInstallInfoAllReady(IServer server) {
      eventAggregator.GetEvent<FileInstallInfoAllReadyEvent>().Publish(new FileInstallInfoAllReadyEventArgs {
        Server = server,
      });
    }

    /// <inheritdoc />
    public void OnFileInstallDone(IServer server, IInstallationInfo installationInfo) {
      eventAggregator.GetEvent<FileInstallDoneEvent>().Publish(new FileInstallDoneEventArgs {
        Info = installationInfo,
        Server = server,
      });
    }

    /// <inheritdoc />
    public void OnFileInstallAllDone(IServer server) {
      eventAggregator.GetEvent<FileInstallAllDoneEvent>().Publish(new FileInstallAllDoneEventArgs {
        Server = server,
      });
    }

    /// <inheritdoc />
    public void LoggedIn(IServer server) {
      // Connection info is recorded on processIdentity before ServerLoggedInEvent goes out.
      processIdentity.SetServerConnectionInfo(server);
      eventAggregator.GetEvent<ServerLoggedInEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void EntitlementsUpdated(IServer server) {
      // Publishes three events in a fixed order: loaded, post-loaded, then the entitlement request
      // for this server.
      processIdentity.SetServerConnectionInfo(server);
      logger.For().Debug("ServerService.EntitlementsUpdated Publish EntitlementLoadedEvent.");
      eventAggregator.GetEvent<EntitlementLoadedEvent>().Publish(server);
      eventAggregator.GetEvent<EntitlementPostLoadedEvent>().Publish(server);
      logger.For().Debug("ServerService.RequestConnect Publish EntitlementRequestEvent.");
      eventAggregator.GetEvent<EntitlementRequestEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void WarnClientVersionRestricted(IServer server, string warning) {
      // Only the title comes from the localizer key; the warning text is passed through as
      // received.
      eventAggregator.GetEvent<ClientVersionWarningEvent>().Publish(new ClientVersionWarningEventArgs {
        Server = server,
        Title = localizer["WarningMessageTitle.Text"],
        Warning = warning,
      });
    }

    /// <inheritdoc />
    public void Connecting(IServer server) {
      // Current is assigned on every connect, including sessions launched by URI scheme, so later
      // decisions refer to this server.
      Current = server; // Session launched by URI scheme may not change the current server
      eventAggregator.GetEvent<ServerConnectingEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void Connected(IServer server) {
      logger.For().Debug("The server {server} has been connected.", server.Uri);
      processIdentity.SetServerConnectionInfo(server);
      eventAggregator.GetEvent<ServerConnectedEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void Unlocking(IServer server) {
      eventAggregator.GetEvent<ServerUnlockingEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void LoggingOut(IServer server) {
      logger.For().Debug("The server {uri} is logging out.", server.Uri);
      processIdentity.SetServerConnectionInfo(server);
      eventAggregator.GetEvent<ServerLoggingOutEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void LogoutRequired(IServer server, string logoutUrl) {
      logger.For().Debug("The server {uri} is going to logout from {logoutUrl}.", server.Uri, logoutUrl);
      // The Uri is built and opened on a worker task while the caller blocks until it ends; an
      // unparsable logoutUrl opens nothing.
      Task.Run(() => {
        var uri = logoutUrl.BuildUri();
        if (uri == null) {
          return;
        }

        uri.Open();
      })?.Wait();
    }

    /// <inheritdoc />
    public void LoggedOut(IServer server) {
      logger.For().Info("The server {uri} has been logged out.", server?.Uri);
      // Current is cleared before the queue is drained, so a queued RequestConnect sees no current
      // server and connects directly instead of queuing again.
      Current = null;
      if (!ProcessPendingAction()) {
        logger.For().Info("There are no pending actions.");
        // Reached only when no pending action ran. In background the client quits. A server with a
        // parametric preference, or a ServerURL policy without a disconnected-behavior policy,
        // also quits. Otherwise the logged-out view is published.
        if (IsBackground) {
          logger.For().Info("The client is in background, will quit immediately.");
          eventAggregator.GetEvent<ClientQuitEvent>().Publish();
        } else if ((server.ParametricPreference != null || !string.IsNullOrWhiteSpace(groupPolicies.ServerURL))
            && groupPolicies.AllSessionsDisconnectedBehavior == null) {
          // Session launched by URI scheme or server URL group policy does not have server home page.
          logger.For().Info("The server {url} is locked, will quit immediately.", server.Uri);
          eventAggregator.GetEvent<ClientQuitEvent>().Publish(); // get out of credential prompt loop by quit
        } else {
          eventAggregator.GetEvent<ServerLoggedOutEvent>().Publish(server);
        }
      }
    }

    /// <inheritdoc />
    public void LaunchFailed(IServer server, string error) {
      logger.For().Error("Launch failed: " + error);
      eventAggregator.GetEvent<LaunchFailedEvent>().Publish(new LaunchFailedEventArgs {
        ErrorMessage = error,
        Server = server,
      });
    }

    /// <inheritdoc />
    public void PrelaunchFailed(IServer server, string error) {
      logger.For().Error("Pre-launch failed: {Error}", error);
      eventAggregator.GetEvent<PrelaunchFailedEvent>().Publish(new PrelaunchFailedEventArgs {
        ErrorMessage = error,
        Server = server,
      });
    }

    /// <inheritdoc />
    public void NotInComplianceError(IServer server, string error) {
      logger.For().Debug("Compliance check error: " + error);
      // The confirmation is queued before Disconnect, so the LoggedOut that follows runs it
      // instead of quitting or showing the logged-out view.
      pendingActions.Enqueue(new ServerNotInComplianceConfirm(server, error, eventAggregator));
      server.Disconnect();
    }

    /// <inheritdoc />
    public void EntitlementLaunching(IServer server, IEntitlement entitlement) {
      eventAggregator.GetEvent<SessionLaunchingEvent>().Publish(new SessionLaunchingEventArgs {
        Server = server,
        Entitlement = entitlement,
      });
    }

    /// <inheritdoc />
    public void BrowseEntitlement(IServer server, IEntitlement entitlement) {
      eventAggregator.GetEvent<EntitlementBrowseEvent>().Publish(new EntitlementBrowseEventArgs {
        Server = server,
        Entitlement = entitlement.Name,
      });
    }

    /// <inheritdoc />
    public void ConnectionFailed(IServer server, string error) {
      logger.For().Error("Connection failed: " + error);
      eventAggregator.GetEvent<ServerConnetionFailedEvent>().Publish(new ConnectionFailedEventArgs {
        Server = server,
        Error = error,
      });
    }

    /// <inheritdoc />
    public void AuthenticationFailed(IServer server, string error) {
      logger.For().Error("Authehtication failed: " + error);
      ShowClient();
      eventAggregator.GetEvent<ServerAuthenticationFailedEvent>().Publish(new ServerAuthenticationFailedEventArgs {
        Server = server,
        Error = error,
      });
    }

    /// <inheritdoc />
    public void GeneralError(IServer server, string error) {
      logger.For().Error("General error: " + error);
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.NotSpecified,
        Message = error,
      });
    }

    /// <inheritdoc />
    public void CodeMonitorError(IServer server, string error) {
      logger.For().Error("Code Monitor error: " + error);
      // Same queue-then-disconnect order as the compliance error, so the confirmation appears from
      // LoggedOut.
      pendingActions.Enqueue(new CodeMonitorErrorConfirm(server, eventAggregator, error));
      server.Disconnect();
    }

    /// <inheritdoc />
    public void ServerTimedOut(IServer server, string message) {
      logger.For().Info("The server {uri} has timed out.", server.Uri);
      // With a meaningful forever session on a non-anonymous login, the server stays connected.
      // Only non-forever sessions are closed, the client hides, and the confirmation runs at once,
      // since no logout follows here to drain the queue.
      if (server.HasMeaningfulForeverSession && !server.IsAnonymousAuthenticated) {
        logger.For().Debug("The server has meaningful forever session and is not logged in with anonymous authentication.");
        server.BrokerSessionTimedOutWithForeverSessionExisting = true; // to force disconnect server later in LoggedOut triggered by ServerLoggedOut event
        foreach(var session in server.Sessions) {
          if (!session.IsForeverSession) {
            session.Disconnect();
          }
        }

        this.IsBackground = true;
        eventAggregator.GetEvent<ClientHideEvent>().Publish();
        processIdentity?.Stop();
        new BrokerSessionTimeoutConfirm(server, eventAggregator, message).Invoke();
      } else {
        // Otherwise the confirmation waits in the queue and runs when the Disconnect completes in
        // LoggedOut.
        pendingActions.Enqueue(new BrokerSessionTimeoutConfirm(server, eventAggregator, message));
        server.Disconnect();
      }
    }

    /// <inheritdoc />
    public void SessionConnected(IServer server) {
      // HideClientAfterLaunchSession switches to background, and that stays in effect for later
      // decisions in Cancelled, Shutdown and LoggedOut. ShowServerHomeEvent is published whether
      // or not the client was hidden.
      if (server.HideClientAfterLaunchSession) {
        logger.For().Info("Hide client after launch session.");
        this.IsBackground = true;
      }

      if (IsBackground) {
        logger.For().Info("Hide client due to it is in background.");
        eventAggregator.GetEvent<ClientHideEvent>().Publish();
      }

      eventAggregator.GetEvent<ShowServerHomeEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void AllSessionsEnded(IServer server) {
      // Set by ServerTimedOut; once the forever sessions have also ended, the server is logged out
      // here.
      if (server.BrokerSessionTimedOutWithForeverSessionExisting) {
        server.Disconnect(); // to logout when there are no meaningful forever session
      }

      // The policy applies only when the app is interactive and attended, the server is not in Ws1
      // mode, and no DesktopName policy is set.
      if (!app.NonInteractive && !app.Unattended && !server.IsWs1Mode && string.IsNullOrEmpty(groupPolicies.DesktopName)) {
        // Configure the server based on the group policy of session disconnected behavior
        if (groupPolicies.AllSessionsDisconnectedBehavior != null) {
          logger.For().Debug("All sessions are disconnected, client behaves per allSessionsDisconnectedBehavior setting:{setting}.", groupPolicies.AllSessionsDisconnectedBehavior.ToString());
          // Logoff brings the client forward and disconnects; Keep brings it forward but leaves
          // the server connected; Quit sets background and falls through to the delayed disconnect
          // below.
          if (groupPolicies.AllSessionsDisconnectedBehavior == AllSessionsDisconnectedBehavior.Logoff) { // session not runnning, / cancel running
            IsBackground = false;
            ShowClient();
            server.Disconnect();
            return;
          } else if (groupPolicies.AllSessionsDisconnectedBehavior == AllSessionsDisconnectedBehavior.Keep) { // session kept running
            IsBackground = false;
            ShowClient(); // Disconnect the server in client interface
            return;
          } else if (groupPolicies.AllSessionsDisconnectedBehavior == AllSessionsDisconnectedBehavior.Quit) {
            IsBackground = true; // session kept running disconnected
          }
        }
      }

      // After 2000 ms, on the UI thread, the disconnect happens only if this server is still
      // Current. If a relaunch switched servers or Current was cleared, nothing happens. A faulted
      // or cancelled delay runs nothing.
      if (IsBackground) {
        // Service weakness: DisconnectedFromSession event always happen before LoggedOut, but the later event may be invoked with delay.
        Task.Delay(2000).ContinueWith(task => {
          app.RunOnUIThread(() => {
            // Delay to cater the case of desktop relaunch
            if (server == Current) {
              Current?.Disconnect(); // cancel login process
            }
          }, false);
        }, TaskContinuationOptions.OnlyOnRanToCompletion);
      }
    }

    /// <inheritdoc />
    public void NotEntitledError(IServer server, string error) {
      logger.For().Error("BrokerErrorNotEntitled: " + error);
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.NotEntitled,
        Message = error,
        ExitCode = ExitCode.LaunchItemNotFound,
      });
    }

    /// <inheritdoc />
    public void UnsupportedVersionError(IServer server, string error) {
      logger.For().Error("UnsupportedVersionError: " + error);
      // Queued before the disconnect so LoggedOut shows the alert.
      pendingActions.Enqueue(new BrokerUnsupportedVersionErrorAlert(server, eventAggregator, error));
      server?.Disconnect();
    }

    /// <inheritdoc />
    public void KillSessionError(IServer server, string error) {
      logger.For().Error("BrokerErrorKillSession: " + error);
      eventAggregator.GetEvent<ServerGeneralWarningEvent>().Publish(new ServerGeneralWarningEventArgs {
        Server = server,
        Kind = ErrorTypes.KillSession,
        Message = error,
      });
    }

    /// <inheritdoc />
    public void ConfigurationError(IServer server, string error) {
      logger.For().Error("BrokerErrorConfiguration: " + error);
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.Configuration,
        Message = error
      });
    }

    /// <inheritdoc />
    public void NotAuthenticatedError(IServer server, string error) {
      logger.For().Error("BrokerErrorNotAuthenticated: " + error);
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.NotAuthenticated,
        Message = error,
      });
    }

    /// <inheritdoc />
    public void Warning(IServer server, string message) {
      logger.For().Error("{Warning}", message);
      eventAggregator.GetEvent<ServerGeneralWarningEvent>().Publish(new ServerGeneralWarningEventArgs {
        Server = server,
        Kind = ErrorTypes.NotSpecified,
        Message = message,
      });
    }

    /// <inheritdoc />
    public void IdleTimeoutWarning(IServer server, int promptTimeBeforeTimeout) {
      // Passes the server's prompt time through unchanged for subscribers to use.
      eventAggregator.GetEvent<IdleTimeoutWarningEvent>().Publish(new IdleTimeoutWarningEventArgs {
        Server = server,
        PromptTimeBeforeIdleTimeout = promptTimeBeforeTimeout,
      });
    }

    /// <inheritdoc />
    public void IdleTimeout(IServer server) {
      eventAggregator.GetEvent<IdleTimeoutEvent>().Publish(server);
    }

    // ======== Session ========

    /// <inheritdoc />
    public void TunnelNetwworkInterrupted(IServer server, string error) {
      logger.For().Error("Encountered tunnel error: " + error);
      foreach (var session in server.Sessions.ToList()) { // Duplicate list to avoid exception caused by releasing session (remove from list)
        session.Disconnect();
      }
      // After all sessions are closed, the error is reported as a launch failure when a launch is
      // pending, or otherwise as a tunnel error with the TunnelFailure exit code.
      if (server.HasPendingLaunch) {
        LaunchFailed(server, error);
      } else {
        eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
          Server = server,
          Kind = ErrorTypes.Tunnel,
          Message = error,
          ExitCode = ExitCode.TunnelFailure
        });
      }
    }

    /// <inheritdoc />
    public void TunnelSocketError(IServer server, string error) {
      logger.For().Error("Encountered tunnel error: " + error);
      // Iterates a copy like the method above, but always reports CertificateError, whether or not
      // a launch is pending.
      server.Sessions.ToList().ForEach(session => {
        session.Disconnect();
      });
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.Tunnel,
        Message = error,
        ExitCode = ExitCode.CertificateError
      });
    }

    /// <inheritdoc />
    public void TunnelDisconnectAndLogOff(IServer server, string error) {
      logger.For().Error("Encountered tunnel error: " + error);
      // Closes no sessions; it only publishes the tunnel error with the TunnelFailure exit code.
      eventAggregator.GetEvent<ServerGeneralErrorEvent>().Publish(new ServerGeneralErrorEventArgs {
        Server = server,
        Kind = ErrorTypes.Tunnel,
        Message = error,
        ExitCode = ExitCode.TunnelFailure
      });
    }

    /// <inheritdoc />
    public void EntitlementLaunchCancelled(IServer server, bool canExitClient = true) {
      // By default the call goes through Cancelled, which may disconnect or hide the client; the
      // cancellation event is published in every case.
      if (canExitClient) {
        Cancelled();
      }
      eventAggregator.GetEvent<EntitlementLaunchCancelledEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void EntitlementLaunchRetrying(IServer server, string id, uint retryTimeoutSeconds) {
      eventAggregator.GetEvent<EntitlementLaunchRetryEvent>().Publish(new EntitlementLaunchRetryEventArgs {
        Server = server,
        EntitlementId = id,
        RetryTimeoutSeconds = retryTimeoutSeconds
      });
    }

    /// <inheritdoc />
    public bool Handoff(IServer server, IParametricPreference? parametricPreference) {
      // Returns true only when the browser hand-off was opened. It declines when no
      // WorkspaceOneHostname is set, when a SAMLart is supplied, or when the host is not a valid
      // https Uri.
      if (string.IsNullOrEmpty(server.WorkspaceOneHostname)) {
        logger.For().Info("The server is not in Workspace One mode.");
        return false;
      }

      if (parametricPreference?.SAMLart != null) {
        logger.For().Info("A SAML is provided for Workspace One: {WorkspaceOne}.", server.WorkspaceOneHostname);
        return false;
      }

      var address = server.WorkspaceOneHostname.BuildHttpsUri();
      if (address == null) {
        logger.For().Error("Invalid Workspace One hostname: {WorkspaceOne}", server.WorkspaceOneHostname);
        return false;
      }

      try {
        var builder = new UriBuilder(address);
        if (!string.IsNullOrEmpty(parametricPreference?.Entitlement)) {
          // The launch path and query are added only when an entitlement is given; otherwise the
          // bare host address is opened.
          builder.AppendPath($"SAAS/API/1.0/GET/apps/launch/sp-init/{parametricPreference.Entitlement}");

          // spURL is the server's host and port string, while spID is read from the server's own
          // parametric preference, not from the argument.
          var query = QueryHelpers.AddQueryString("", "spURL", server.Uri.Authority);
          query = QueryHelpers.AddQueryString(query, "spID", server.ParametricPreference?.SPID ?? "");
          if (parametricPreference?.FilePaths?.Any() == true) {
            // Each path is escaped before joining, so a comma inside a path, e.g. "a,b" becoming
            // "a%2Cb", cannot be confused with the separator.
            query = QueryHelpers.AddQueryString(query, "filePath", string.Join(",", parametricPreference.FilePaths.Select(f => Uri.EscapeDataString(f))));
          }

          if (parametricPreference?.AppCmdLine != null) {
            query = QueryHelpers.AddQueryString(query, "args", Uri.EscapeDataString(parametricPreference.AppCmdLine));
          }

          if (server.ParametricPreference?.Unattended == true) {
            query = QueryHelpers.AddQueryString(query, "unattended", "true");
          }

          if (server.ParametricPreference?.LaunchMinimized == true) {
            query = QueryHelpers.AddQueryString(query, "launchMinimized", "true");
          }

          builder.Query = query;
        }
        logger.For().Info("Handing off to {WorkspaceOne}", builder.Uri);
        builder.Uri.Open();

        // Saving the cleared host makes the change persist. Afterwards, a client that is not
        // logged in is shut down with Shutdown(true), which clears the queue and quits.
        server.ServerPreference.WorkspaceOneHost = ""; // Remove the Workspace One host to enable client to launch the next entitlement on it.
        preference.SaveServer(server.ServerPreference);
        if (server.IsLoggedIn) { // Suppress the entitlement request after login is complete in Workspace One browser.
          logger.For().Info("Will not quit client as server is logged in.");
        } else {
          Shutdown(true);
        }

        return true;
      } catch (Exception ex) {
        // Any exception from building or opening the Uri is logged, and the method returns false.
        logger.For().Exception(ex, "Failed to handoff for Workspace One mode.");
      }

      return false;
    }

    /// <inheritdoc />
    public bool TrueSSOUnlock(IServer server, String name, String session, SecureString ticket) {
      var parametricPreference = server.ParametricPreference;
      // Returns false without an IDPUrl, true once the login page is opened, and false if building
      // or opening throws.
      if (string.IsNullOrEmpty(parametricPreference?.IDPUrl)) {
        logger.For().Info("The server is unable to unlock session from IDP.");
        return false;
      }

      try {
        var nestedUri = new UriBuilder(parametricPreference.IDPUrl);
        // Setting Path replaces any path in IDPUrl. The unlock request, including the ticket as
        // plain text, becomes a query on this nested Uri.
        nestedUri.Path = $"/SAAS/API/1.0/GET/apps/launch/sp-init/{name}";
        nestedUri.Query = QueryHelpers.AddQueryString("", new Dictionary<string, string?> {
          { "spID", server.ParametricPreference?.SPID ?? "" },
          { "action", "unlock" },
          { "sessionGUID", session },
          { "ticket", ticket.ToPlainString() },
        });

        var builder = new UriBuilder(parametricPreference.IDPUrl);
        builder.Path = "/SAAS/auth/login";
        // The nested unlock Uri is passed whole as the encoded dest value of a forced login, so
        // the unlock happens only after a fresh authentication.
        builder.Query = QueryHelpers.AddQueryString("", new Dictionary<string, string?> {
          { "forceNewAuthentication", "true" },
          { "dest", nestedUri.Uri.ToString() },
        });

        // GetLeftPart(UriPartial.Path) keeps only scheme, authority and path, so the query
        // carrying the ticket is left out of the log.
        logger.For().Info("Handing off to {WorkspaceOne} to unlock {Session}", builder.Uri.GetLeftPart(UriPartial.Path), session);
        builder.Uri.Open(false);
        return true;
      } catch (Exception ex) {
        logger.For().Exception(ex, "Failed to handoff to Workspace One for unlocking.");
      }

      return false;
    }

    /// <inheritdoc />
    public void GrabLastLaunchedDesktop() {
      // Picks the last non-collaboration desktop in Sessions order; if there is no current server
      // or no such session, nothing happens.
      ISession? session = Current?.Sessions?.Where(s => s.IsDesktop && !s.IsCollaboration)?.LastOrDefault();
      session?.SwitchTo();
      session?.RequestGrab(300);
    }

    /// <inheritdoc />
    public void ShowClient() {
      eventAggregator.GetEvent<ClientShowEvent>().Publish();
    }

    /// <inheritdoc />
    public void GetAuthStatusDone(IServer server) {
      eventAggregator.GetEvent<GetAuthStatusDoneEvent>().Publish(server);
    }

    /// <inheritdoc />
    public void NetworkValidationFailed(IServer server, string message) {
      // Uses the same queue-then-disconnect order as the other confirmations, so LoggedOut shows
      // the network failure.
      pendingActions.Enqueue(new NetworkValidationFailedConfirm(server, eventAggregator, message));
      server.Disconnect();
    }
  }
}

/*
 * View model behind a single remote session window. It ties an ISession to a window service,
 * reacts to window lifecycle events and session callbacks, and drives the shade bar commands.
 * Window bounds and the monitors used for fullscreen all pass through UpdateDesktopLayout. That
 * method records the requested layout and initial screens, which EnterFullscreen and
 * GetEffectiveMonitors then combine with the user's monitor selection and preferences. The
 * constructor registers the instance under five service interfaces in its container, so one object
 * answers all of them. Session must be set and RemoteWindowAttachedCommand executed before most
 * members work, because many members dereference Session and RemoteWindow directly.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Remote.Services;
using EvteTo.Elbelix.Client.Remote.Views;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.Remote.ViewModels
{
    /// <summary>
    /// One object serves as the window's binding source, the session's connection callback target
    /// and the sharing, capture and file copy services, so all of these share the fields below.
    /// </summary>
    public class RemoteWindowViewModel : BindableBase, IServiceClient, ISessionConnection,
        IDriveSharingService, IFileCopyService, IGeolocationSharingService, IScreenCaptureService, IWebrtcSharingService
    {
        /// <summary>
        /// Placeholder title, shown until a session is assigned or the sign-in mode replaces it
        /// with a localized caption.
        /// </summary>
        private string title = nameof(RemoteWindowViewModel);

        private readonly IApplication app;
        private readonly ILogger logger;
        /// <summary>
        /// App-wide preferences, as distinct from Session.Preference, which holds per-session
        /// values such as the last monitor index.
        /// </summary>
        private readonly IPreference preference;
        /// <summary>
        /// Policy values are nullable; null means the policy is not set, and each use below picks
        /// its own fallback, for example EnableShade falls back to !app.Unattended.
        /// </summary>
        private readonly IGroupPolicies groupPolicies;
        private readonly IServerService serverService;
        private readonly IMonitorService monitorService;
        private readonly ILauncherService launcherService;
        private readonly IStringLocalizer localizer;
        private readonly IKeyboardService keyboardService;
        private readonly IInfoBarService infobarService;
        private readonly IApplicationService applicationService;
        private readonly IEventAggregator eventAggregator;
        private readonly ISessionViewFactory sessionViewFactory;
        private readonly IAboutViewService aboutViewService;
        private readonly IServerSettingsViewService serverSettingsViewService;
        private readonly IApplicationCommands applicationCommands;

        private ISession session;
        public ISession Session
        {
            get => session;
            // The setter skips SetProperty's equality check, so assigning the same session again
            // still updates Title and notifies every binding.
            set
            {
                session = value;

                // A null session leaves the title null as well.
                Title = session?.Name;
                // The window's bindings were read before the session came: they read again.
                RaisePropertyChanged(string.Empty);

                // The "(null)" text keeps the log line readable when the session is cleared.
                logger.For().Info("Created remote window for {session}.", session?.Id ?? "(null)");
            }
        }

        /// <summary>
        /// The view model's service container.
        /// </summary>
        public IServiceContainer Container { get; init; }

        /// <summary>
        /// Before a session is assigned, the id is this instance's hash code as text, so it is
        /// never null.
        /// </summary>
        public string Id => Session?.Id ?? GetHashCode().ToString();

        public string Title { get => title; set { SetProperty(ref title, value); } }

        /// <summary>
        /// Unlike Id, this and IsCollaboration have no null check and require Session to be set.
        /// </summary>
        public bool IsApplication => Session.IsApplication;

        public bool IsCollaboration => Session.IsCollaboration;

        private IRemoteWindowService remoteWindowService = null;
        /// <summary>
        /// Resolved from the container on first access and then cached, so Container must already
        /// be set, which the constructor does.
        /// </summary>
        public IRemoteWindowService RemoteWindow => remoteWindowService ??= Container.Resolve<IRemoteWindowService>();
        public bool TabletMode => groupPolicies.TabletMode;

        public IApplicationCommands AppCommands => applicationCommands;

        public RemoteWindowViewModel(IApplication app,
            IServiceContainer serviceContainer, IEventAggregator eventAggregator, IStringLocalizer localizer,
            IApplicationCommands applicationCommands, IApplicationService applicationService, IMonitorService monitorService,
            IServerService serverService, IKeyboardService keyboardService, ILauncherService launcherService,
            IInfoBarService infobarService, ISessionViewFactory sessionViewFactory, IAboutViewService aboutViewService,
            IServerSettingsViewService serverSettingsViewService)
        {
            this.app = app;
            // The logger category joins the type name and this instance's hash code, so log lines
            // from several open remote windows can be told apart.
            logger = app.GetLogger($"{GetType().Name}:{GetHashCode()}");
            groupPolicies = app.Policies;
            preference = app.Preference;
            // RegisterServices only touches the container passed in, so it can run before the
            // remaining dependencies are stored.
            Container = serviceContainer;
            RegisterServices(serviceContainer);

            this.eventAggregator = eventAggregator;
            this.localizer = localizer;
            this.applicationCommands = applicationCommands;
            this.applicationService = applicationService;
            this.monitorService = monitorService;
            this.serverService = serverService;
            this.keyboardService = keyboardService;
            this.launcherService = launcherService;
            this.infobarService = infobarService;
            this.sessionViewFactory = sessionViewFactory;
            this.aboutViewService = aboutViewService;
            this.serverSettingsViewService = serverSettingsViewService;
        }

        /// <summary>
        /// The same instance is registered for each interface, so anything resolving these services
        /// from this container gets this view model.
        /// </summary>
        private void RegisterServices(IServiceContainer container)
        {
            container.Register<IDriveSharingService>(this);
            container.Register<IFileCopyService>(this);
            container.Register<IGeolocationSharingService>(this);
            container.Register<IScreenCaptureService>(this);
            container.Register<IWebrtcSharingService>(this);
        }

        #region Remote Window Event Handlers

        private DelegateCommand remoteWindowAttachedCommand = null;

        /// <summary>
        /// The command to invoke once the remote window is attached by view.
        /// Connect window event handlers in this method.
        /// </summary>
        public DelegateCommand RemoteWindowAttachedCommand => remoteWindowAttachedCommand ??= 
            new DelegateCommand(OnRemoteWindowAttached);

        /// <summary>
        /// Wires policy-driven window settings and all window event handlers. The event handlers
        /// are lambdas, apart from OnConfirmDisconnection, which is a method group so that
        /// OnDisconnected can remove it again.
        /// </summary>
        public void OnRemoteWindowAttached()
        {
            // Only an explicit true sets Topmost; false or an unset policy leaves the window's own
            // default.
            if (groupPolicies.AlwaysOnTop == true)
            {
                RemoteWindow.Topmost = true;
            }
            // With no shade policy, the shade bar is allowed unless the app runs unattended; e.g.
            // policy unset and Unattended true gives false.
            RemoteWindow.AllowShadeBar = groupPolicies.EnableShade ?? !app.Unattended;

            RemoteWindow.Initialized += (_, _) => OnWindowInitialized();
            RemoteWindow.Loaded += (_, _) => OnRemoteWindowLoaded();
            RemoteWindow.Closed += (_, _) => OnRemoteWindowClosed();

            // Handlers run in subscription order, so the current monitor is stored before
            // OnConfirmDisconnection cancels the close. It is therefore stored even when the user
            // keeps the session open.
            RemoteWindow.Closing += (_, _) => SetLastMonitor(RemoteWindow.Monitor);
            RemoteWindow.Closing += OnConfirmDisconnection;

            // The activation flag set here is what OnNetworkQualityUpdated checks before showing
            // any network warning.
            RemoteWindow.Activated += (_, _) =>
            {
                logger.For().Trace("The remote window is activated.");
                Session?.SetActivated(true);
                if (groupPolicies.AutomaticInputFocus == true)
                {
                    logger.For().Trace("Requesting grab with 300ms delay.");
                    // The grab is requested only when the policy is explicitly true; the log line
                    // above gives the 300 as a delay in milliseconds.
                    Session?.RequestGrab(300);
                }
            };
            RemoteWindow.Deactivated += (_, _) =>
            {
                logger.For().Trace("The remote window is deactivated.");
                Session?.SetActivated(false);
            };

            // Any DPI change makes the session recompute its display, since device-unit sizes
            // depend on the scale.
            RemoteWindow.DpiChanged += (_, e) =>
            {
                logger.For().Debug("The Dpi has been changed.");
                Session?.DisplayChanged();
            };

            // Work-area changes are handled in OnWorkareaChanged, which refits fullscreen and
            // notifies application sessions.
            RemoteWindow.WorkareaChanged += (_, _) => OnWorkareaChanged();
        }

        #region Multimon Handling

        /// <summary>
        /// Last layout passed to UpdateDesktopLayout; EnterFullscreen reads it to choose
        /// multi-monitor mode.
        /// </summary>
        private DesktopLayout originLayout;
        // The monitors which user selects for the remote window to enter multimon, globally.
        private ObservableCollection<IMonitor> selectedScreens = null;
        /// <summary>
        /// Monitors named by the session when the layout was applied, kept in AllMonitors order;
        /// null when no indexes were passed.
        /// </summary>
        private IList<IMonitor> initialScreens = null;
        /// <summary>
        /// Monitors handed to the window on entering fullscreen; null for windowed or
        /// single-monitor fullscreen.
        /// </summary>
        private IEnumerable<IMonitor> appliedMonitors = null;

        public bool IsFullscreen
        {
            get => session?.IsFullscreen == true;
            // The setter requires a session. It also notifies RemoteCommandBarVisible, which
            // depends on this value.
            set
            {
                logger.For().Debug("IsFullscreen is changing to {Fullscreen}", value);
                Session.IsFullscreen = value;
                RaisePropertyChanged(nameof(IsFullscreen));
                RaisePropertyChanged(nameof(RemoteCommandBarVisible));
            }
        }

        public bool IsMultimon
        {
            get => Session?.IsMultimon == true;
            set
            {
                logger.For().Debug("IsMultimon is changed to {Multimon}.", value);
                // Only a real change is written and notified; the debug line is logged on every
                // set.
                if (Session.IsMultimon != value)
                {
                    Session.IsMultimon = value;
                    RaisePropertyChanged(nameof(IsMultimon));
                }
            }
        }

        /// <summary>
        /// Runs once the window is initialized. It subscribes to display changes, which
        /// OnRemoteWindowClosed unsubscribes, and computes the first window bounds.
        /// </summary>
        private void OnWindowInitialized()
        {
            logger.For().Debug("The remote window has been initialized.");
            monitorService.DisplayChanged += OnDisplaySettingsChanged;
            // Application windows always start pinned; desktop windows follow PinTheShade, which
            // defaults to pinned when the policy is unset.
            RemoteWindow.InitialPinState = IsApplication || (groupPolicies.PinTheShade ?? true);

            // The small and large window layouts size the window from the session's initial view
            // size, which is already in device units. Other layouts start at 75% of the last
            // monitor, centred, as the windowed bounds to return to.
            var layout = Session.DesktopLayout;
            Rect windowBounds;
            // In the small and large branch the bounds are only computed; UpdateDesktopLayout
            // applies them later through SetWindowPos or SetWindowPlacement.
            if (layout == DesktopLayout.WindowSmall || layout == DesktopLayout.WindowLarge)
            {
                windowBounds = CalcWindowedBounds(Session.InitialViewSize.ToSize(), GetLastMonitor(), logicalSizeForRemote: false);
            }
            else
            {
                // Storing the bounds both as WindowedBounds and as the current position gives
                // fullscreen or maximized layouts a normal-size place to return to.
                windowBounds = CalcDefaultBounds();
                RemoteWindow.WindowedBounds = windowBounds;
                RemoteWindow.SetWindowPos(windowBounds);
            }
            // Deferred so that the layout is applied after initialization finishes. The window may
            // be disposed before the callback runs, hence the check.
            RemoteWindow.Async(() =>
            {
                if (RemoteWindow.IsDisposed)
                {
                    logger.For().Debug("The remote window has been disposed.");
                    return;
                }
                // Session.Monitors is passed as the initial monitor list, which
                // GetEffectiveMonitors uses when the user has selected nothing.
                UpdateDesktopLayout(layout, windowBounds, Session.Monitors);

                // Need the remote host.Visibility = visible to make remote window full screen.
                RemoteWindow.SetRemoteHostReady();
            });
        }

        /// <summary>
        /// Only desktop sessions get a minimum size; application windows can shrink freely.
        /// </summary>
        public void OnRemoteWindowLoaded()
        {
            logger.For().Debug("The remote window has been loaded.");
            if (!IsApplication)
            {
                RemoteWindow.MinWidth = DesktopSize.Smallest.Width;
                RemoteWindow.MinHeight = DesktopSize.Smallest.Height;
            }
        }

        /// <summary>
        /// Balances the DisplayChanged subscription made in OnWindowInitialized, then disconnects
        /// the session when there is one.
        /// </summary>
        private void OnRemoteWindowClosed()
        {
            monitorService.DisplayChanged -= OnDisplaySettingsChanged;
            if (session != null)
            {
                Session.Disconnect();
                logger.For().Info("The remote window {Title} has been closed.", Title);
            }
            else 
            {
                logger.For().Info("The remote window {Title} for has been closed.", Title);
            }
        }

        /// <summary>
        /// Brings a visible window to the front. A hidden window or a null RemoteWindow makes the
        /// check true and the call returns without doing anything.
        /// </summary>
        public void OnSwitchTo()
        {
            if (RemoteWindow?.Visibility != Visibility.Visible)
            {
                return;
            }
            if (RemoteWindow.WindowState == WindowState.Minimized)
            {
                RemoteWindow.Restore();
            }
            // The foreground call is queued after the restore rather than made at once.
            RemoteWindow.Async(() =>
            {
                RemoteWindow.SetForeground();
            });
        }

        public void OnMinimize()
        {
            MinimizeCommand.Execute();
        }

        /// <summary>
        /// Applies a layout requested by the session, sizing the window from width and height for
        /// the large window layout.
        /// </summary>
        public void OnDisplayLayoutChanged(DesktopLayout layout, double width, double height, IList<int> monitors)
        {
            IMonitor monitor;
            // In multi-monitor mode the window spans several screens, so the remembered monitor is
            // used. Otherwise the window's current monitor is used and stored, unless
            // SetLastMonitor skips it for applications or fullscreen.
            if (IsMultimon)
            {
                monitor = GetLastMonitor();
            }
            else
            {
                monitor = RemoteWindow.Monitor;
                SetLastMonitor(monitor);
            }

            // Stays empty for layouts other than the small and large window ones, and then empty bounds
            // are passed on, which those layouts do not use.
            var remoteSize = Size.Empty;
            switch (layout)
            {
                case DesktopLayout.WindowSmall:
                    // The small layout ignores width and height and always uses the smallest
                    // desktop size.
                    remoteSize = new Size(DesktopSize.Smallest.Width, DesktopSize.Smallest.Height);
                    break;
                case DesktopLayout.WindowLarge:
                    // The large layout takes the requested size in logical units, which
                    // CalcWindowedBounds converts to device units with the monitor's DPI scale.
                    remoteSize = new Size(width, height);
                    break;
            }

            var windowBounds = Rect.Empty;
            if (!remoteSize.IsEmpty)
            {
                // All frame parts are added, title bar, resize border and toolbar, so the remote
                // area itself gets the requested size.
                windowBounds = CalcWindowedBounds(remoteSize, monitor, true, true, true, true);
            }

            UpdateDesktopLayout(layout, windowBounds);
        }

        /// <summary>
        /// Shows or hides the window on request from the session, on the window's dispatcher.
        /// </summary>
        public void OnVisibilityChanged(bool visible)
        {
            logger.For().Info("The remote window is changed to {Visibility}.", visible ? "visible" : "hidden");
            // While the sign-in window is active, ShowAppSignInWindow controls visibility itself,
            // so outside requests are dropped.
            if (SignInWindowMode)
            {
                logger.For().Debug("Ignore visibility changing to {Visible} in app sign-in mode.", visible);
                return;
            }
            RemoteWindow.Async(() =>
            {
                logger.For().Debug("The visibility of the remote session is changing to {Visible}.", visible);
                RemoteWindow.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            });
        }

        public void OnGrabStateChanged(bool grabbed)
        {
            RemoteWindow.IsGrabbed = grabbed;
        }

        /// <summary>
        /// Set from the latest sign-in request; hides the command bar while true.
        /// </summary>
        private bool signInWindowMode;
        /// <summary>
        /// Pending one-second delay before a sign-in window is shown; null when no show is waiting.
        /// </summary>
        private DispatcherTimer appSignInWindowDelayShowTimer;
        /// <summary>
        /// Created once per view model and cancelled in OnConnected. That cancellation is what
        /// stops the sign-in timeout from disconnecting the session.
        /// </summary>
        private CancellationTokenSource appSignInToken = new CancellationTokenSource();

        /// <summary>
        /// The setter also notifies RemoteCommandBarVisible, which depends on this mode.
        /// </summary>
        public bool SignInWindowMode
        {
            get => signInWindowMode;
            private set
            {
                SetProperty(ref signInWindowMode, value);
                RaisePropertyChanged(nameof(RemoteCommandBarVisible));
            }
        }

        /// <summary>
        /// Fits a requested logical sign-in size into the monitor. It converts to device units,
        /// adds title bar and resize border but no toolbar, scales down uniformly if the result
        /// exceeds the working area, and rounds to whole pixels.
        /// </summary>
        internal Size CalculateAppSignInRemoteSize(double width, double height, IMonitor monitor)
        {
            var frameSize = (Vector)CalcWindowFrameSize(monitor, true, true, false);
            var optimalRemoteSize = DpiAwareness.LogicalToDeviceUnits(new Vector(width, height), monitor.DpiScale);
            var optimalWindowFrameSize = Vector.Add(optimalRemoteSize, frameSize);
            var workingArea = (Vector)monitor.WorkingArea.Size;
            // Example: working area 1920x1040, frame 16x40, device size 2400x1200 gives 2416x1240,
            // which is too large. The space left is 1904x1000, the ratio is min(0.793, 0.833), and
            // the result is 1904x952.
            if (optimalWindowFrameSize.X > workingArea.X || optimalWindowFrameSize.Y > workingArea.Y)
            {
                var workingWindowFrameSize = Vector.Subtract(workingArea, frameSize);
                var ratio = Math.Min(workingWindowFrameSize.X / optimalRemoteSize.X, workingWindowFrameSize.Y / optimalRemoteSize.Y);
                // Make sure that the optimal remote render size still contains in the working area.
                optimalRemoteSize = Vector.Multiply(ratio, optimalRemoteSize);
            }
            optimalRemoteSize.X = Math.Round(optimalRemoteSize.X);
            optimalRemoteSize.Y = Math.Round(optimalRemoteSize.Y);
            return (Size)optimalRemoteSize;
        }

        /// <summary>
        /// Show requests wait one second on a timer. A hide arriving while that timer is pending
        /// just cancels it, so nothing is shown or hidden. A hide with no pending timer hides at
        /// once.
        /// </summary>
        public void OnShowAppSignInWindow(ElbelixAppSignInWindowRequest request, int timeoutInSeconds)
        {
            logger.For().Info("Receive {isShow} app sign-in window[W,H] = ({width},{height}).",
                request.isShow ? "show" : "hide", request.width, request.height);
            // The mode flag changes at once, even though the window itself changes only after the
            // delay.
            SignInWindowMode = request.isShow;
            if (request.isShow)
            {
                // A background-priority dispatcher timer ticks on the UI thread, so the tick can
                // touch the window directly.
                appSignInWindowDelayShowTimer = new DispatcherTimer(DispatcherPriority.Background);
                appSignInWindowDelayShowTimer.Interval = TimeSpan.FromSeconds(1); // delay 1s
                appSignInWindowDelayShowTimer.Tick += (object sender, EventArgs args) =>
                {
                    // The timer is one-shot. It is disabled and cleared before showing, so a later
                    // hide request takes the immediate path.
                    appSignInWindowDelayShowTimer.IsEnabled = false;
                    appSignInWindowDelayShowTimer = null;
                    ShowAppSignInWindow(request, timeoutInSeconds);
                };
                appSignInWindowDelayShowTimer.IsEnabled = true;
            }
            else
            {
                if (appSignInWindowDelayShowTimer != null)
                {
                    appSignInWindowDelayShowTimer.IsEnabled = false;
                    appSignInWindowDelayShowTimer = null;
                }
                else
                {
                    ShowAppSignInWindow(request, timeoutInSeconds);
                }
            }
        }

        /// <summary>
        /// Performs the sign-in show or hide. It exits when the window no longer exists, since the
        /// delay timer may fire after closing.
        /// </summary>
        private void ShowAppSignInWindow(ElbelixAppSignInWindowRequest req, int timeoutInSeconds)
        {
            logger.For().Info("Start to {isShow} app sign-in window[W,H] = ({width},{height}).",
                req.isShow ? "show" : "hide", req.width, req.height);
            if (!RemoteWindow.IsWindow)
            {
                logger.For().Debug("The window has been closed.");
                return;
            }
            if (req.isShow)
            {
                // The sign-in window gets a localized title and a fixed size; the hide branch
                // restores both.
                Title = localizer["AppSignInWindow.Title"];
                RemoteWindow.CanResize = false;

                // The remote host is resized to the fitted device size first. The window bounds
                // are then built from that size without converting again (false) and without a
                // toolbar.
                var monitor = GetLastMonitor();
                var remoteSize = CalculateAppSignInRemoteSize(req.width, req.height, monitor);
                RemoteWindow.ResizeRemoteHost(remoteSize.Width.ToInt32(), remoteSize.Height.ToInt32());

                logger.For().Debug("The app sign-in window size: {Size}, scale: {Scale}.", remoteSize, monitor.Scale);
                // It is applied as the large-window layout so UpdateDesktopLayout positions the
                // normal window with these bounds.
                var windowBounds = CalcWindowedBounds(remoteSize, monitor, false, withToolbar: false);
                UpdateDesktopLayout(DesktopLayout.WindowLarge, windowBounds);
                RemoteWindow.Visibility = Visibility.Visible;
                // Seconds are turned into milliseconds for Task.Delay, e.g. a timeout of 60 waits
                // 60000 ms.
                var milliseconds = timeoutInSeconds * 1000;
                // Captured here, on the caller's thread, so the disconnect can be posted back to
                // it from the thread-pool task.
                var localSynchronizationContext = SynchronizationContext.Current;

                // The token passed to Task.Run only stops a task that has not started yet. The
                // IsCancellationRequested check inside covers a cancel during the delay.
                Task.Run(
                    async () =>
                    {
                        await Task.Delay(milliseconds).ConfigureAwait(true);
                        if (!appSignInToken.IsCancellationRequested)
                        {
                            // user still doesn't sign in after timeout, disconnect the view session.
                            localSynchronizationContext.Post((object o) => { Session?.Disconnect(); }, null);
                        }
                    },
                    appSignInToken.Token
                );
            }
            else
            {
                // Hiding restores the session name, hides the window, allows resizing again, and
                // switches to the multi-monitor layout with no windowed bounds.
                Title = Session.Name;
                RemoteWindow.Visibility = Visibility.Hidden;
                RemoteWindow.CanResize = true;

                UpdateDesktopLayout(DesktopLayout.MultiMonitor, Rect.Empty);
            }
        }
        #endregion Multimon Handling

        /// <summary>
        /// The getter creates the collection on first use, so binding code and GetEffectiveMonitors
        /// never see null; the setter may replace it.
        /// </summary>
        public ObservableCollection<IMonitor> SelectedScreens
        {
            get => selectedScreens ??= new ObservableCollection<IMonitor>();
            set => SetProperty(ref selectedScreens, value);
        }

        /// <summary>
        /// A null field reads as an empty sequence, so bindings need no null handling.
        /// </summary>
        public IEnumerable<IMonitor> AppliedMonitors
        {
            get => appliedMonitors.OrEmpty();
            set => SetProperty(ref appliedMonitors, value);
        }

        /// <summary>
        /// Read live from the monitor service; OnDisplaySettingsChanged raises its change
        /// notification after monitors change.
        /// </summary>
        public IList<IMonitor> Screens => monitorService.AllMonitors;

        /// <summary>
        /// Desktop sessions use their own session preference, null when no session is set;
        /// application sessions share the app-wide selection.
        /// </summary>
        public IList<int> PreferenceSelectedMonitors => !IsApplication ? 
            Session?.Preference.SelectedMonitors : preference.AppSelectedMonitors;

        #region Multimon Handling

        /// <summary>
        /// Enters fullscreen, on the monitors from GetEffectiveMonitors in multi-monitor mode or
        /// with null otherwise. It then tells the session its display changed and shows the shade
        /// bar.
        /// </summary>
        private void EnterFullscreen()
        {
            logger.For().Debug("The remote window is going to enter fullscreen.");
            // Multimon is used when the user has picked monitors or the original layout is
            // multi-monitor, so this can override the IsMultimon value that UpdateDesktopLayout
            // set just before.
            IsMultimon = SelectedScreens.Any() || (originLayout == DesktopLayout.MultiMonitor);
            IsFullscreen = true;

            // GetEffectiveMonitors also writes the chosen indexes to Session.Monitors, so this
            // must run before DisplayChanged.
            AppliedMonitors = IsMultimon ? GetEffectiveMonitors() : null;
            RemoteWindow.EnterFullscreen(AppliedMonitors);
            Session?.DisplayChanged();

            RemoteWindow.ShowShadeBar(true);
        }

        /// <summary>
        /// The flags are cleared first, so the session state is windowed even when the window has
        /// already gone and the window calls are skipped.
        /// </summary>
        private void ExitFullscreen()
        {
            logger.For().Debug("The remote window is going to exit fullscreen.");
            IsMultimon = false;
            IsFullscreen = false;
            if (RemoteWindow?.IsWindow != true)
            {
                return;
            }
            RemoteWindow.ShowShadeBar(false);
            AppliedMonitors = null;
            RemoteWindow.ExitFullscreen();
        }

        /// <summary>
        /// Uses the session's last monitor index. For application sessions, the first preferred
        /// monitor overrides it when one exists. The index is resolved through
        /// monitorService.AtOrPrimary.
        /// </summary>
        private IMonitor GetLastMonitor()
        {
            var index = Session.Preference.LastMonitorIndex;
            if (Session.IsApplication && PreferenceSelectedMonitors.Count > 0)
            {
                index = PreferenceSelectedMonitors[0];
            }
            return monitorService.AtOrPrimary(index);
        }

        /// <summary>
        /// Remembers the monitor for future windowed placement.
        /// </summary>
        private void SetLastMonitor(IMonitor monitor)
        {
            if (monitor == null) return;
            // Applications and fullscreen windows never overwrite the remembered index, so a
            // fullscreen monitor does not change where the window returns when windowed.
            if (IsApplication || IsFullscreen) return;
            // Only a changed index is written and logged.
            if (Session.Preference.LastMonitorIndex != monitor.Index)
            {
                Session.Preference.LastMonitorIndex = monitor.Index;
                logger.For().Info("The last monitor index is changed to {LastMonitorIndex}", session.Preference.LastMonitorIndex);
            }
        }

        /// <summary>
        /// Applies a layout. Small and large windows use the given bounds. Windowed maximizes.
        /// Fullscreen uses one monitor. Every other value, including MultiMonitor, enters
        /// multi-monitor fullscreen.
        /// </summary>
        private void UpdateDesktopLayout(DesktopLayout layout, Rect windowBounds, IList<int> monitors = null)
        {
            logger.For().Info("The desktop layout is changing to {DesktopLayout}: {Bounds}, ({Monitors}).",
                layout, windowBounds, string.Join(",", monitors.OrEmpty()));
            // Recorded before the window check, so EnterFullscreen sees the latest layout even if
            // this call returns early.
            originLayout = layout;
            if (!RemoteWindow.IsWindow)
            {
                return;
            }
            // A new layout discards the user's monitor pick, so fullscreen falls back to the
            // initial screens or the preferences.
            SelectedScreens.Clear();
            // Indexes without a matching monitor are dropped and AllMonitors order is kept; e.g.
            // monitors [2, 0] with indexes 0, 1, 2 present gives [monitor 0, monitor 2].
            initialScreens = monitors == null ? null : monitorService.AllMonitors.Where(s => monitors.Any(m => m == s.Index)).ToList();
            // A minimized window is restored before any state change so the new placement is
            // visible.
            if (RemoteWindow.WindowState == WindowState.Minimized)
            {
                RemoteWindow.Restore();
            }
            if (layout == DesktopLayout.WindowSmall || layout == DesktopLayout.WindowLarge )
            {
                // From fullscreen, the target bounds and normal state are stored as the windowed
                // state for ExitFullscreen to return to.
                if (IsFullscreen)
                {
                    // When the window is maximized instead, SetWindowPlacement stores the normal
                    // bounds before un-maximizing, so the window restores to them.
                    RemoteWindow.WindowedState = WindowState.Normal;
                    RemoteWindow.WindowedBounds = windowBounds;
                    ExitFullscreen();
                }
                else if (RemoteWindow.WindowState == WindowState.Maximized)
                {
                    // remote is windowed and the window is maximized.
                    RemoteWindow.SetWindowPlacement(windowBounds);
                    RemoteWindow.WindowState = WindowState.Normal;
                }
                else
                {
                    // remote is windowed and the window is normal.
                    RemoteWindow.SetWindowPos(windowBounds);
                }
            }
            else if (layout == DesktopLayout.Windowed)
            {
                // The windowed layout means maximized; from fullscreen it becomes the state
                // ExitFullscreen returns to.
                if (IsFullscreen)
                {
                    RemoteWindow.WindowedState = WindowState.Maximized;
                    ExitFullscreen();
                }
                else
                {
                    RemoteWindow.WindowState = WindowState.Maximized;
                }
            }
            else if (layout == DesktopLayout.Fullscreen)
            {
                // EnterFullscreen then recomputes IsMultimon: the selection was just cleared and
                // originLayout is Fullscreen, so it stays false.
                IsMultimon = false;
                EnterFullscreen();
            }
            else
            {
                // For MultiMonitor, EnterFullscreen keeps this true through the originLayout
                // check.
                IsMultimon = true;
                EnterFullscreen();
            }

            // The window is activated only when it is visible, so hidden sign-in or pending
            // windows are not brought forward.
            if (RemoteWindow.IsVisible)
            {
                RemoteWindow.SetActive();
            }
        }

        /// <summary>
        /// Chooses the fullscreen monitors: first the user's selection, then the session's initial
        /// screens, then the preferred monitors. The ids are validated, stored on the session, and
        /// mapped to monitors, with all monitors used when nothing valid is left.
        /// </summary>
        private IEnumerable<IMonitor> GetEffectiveMonitors()
        {
            var ids = SelectedScreens.Select(m => m.Index);
            if (ids.Any())
            {
                logger.For().Trace("The user selected monitors ({Monitors}).", string.Join(",", ids));
            }
            else if (initialScreens?.Any() == true)
            {
                ids = initialScreens.Select(m => m.Index);
                logger.For().Trace("The session initial monitors ({Monitors}).", string.Join(", ", ids));
            }
            else
            {
                ids = PreferenceSelectedMonitors;
                logger.For().Trace("The user preferred monitors ({Monitors}).", string.Join(", ", ids));
            }

            // Validation may drop indexes; the remaining list is what the session is told about.
            ids = monitorService.ValidateMonitors(ids.ToList());
            Session.Monitors = ids.ToList();
            logger.For().Debug("The available monitors ({Monitors}).", string.Join(", ", ids));

            // An empty list after validation means span every monitor rather than none.
            var result = !ids.Any() ? monitorService.AllMonitors : ids.Select(i => monitorService.At(i));
            logger.For().Info("The effective monitors ({Monitors}).", string.Join(", ", result.Select(m => m.Bounds)));
            return result;
        }

        /// <summary>
        /// The last monitor's bounds shrunk to 75% around their centre, e.g. 1920x1080 at 0,0 gives
        /// 1440x810 at 240,135.
        /// </summary>
        private Rect CalcDefaultBounds()
        {
            var defaultBounds = GetLastMonitor().Bounds;
            defaultBounds.CenterScale(0.75, 0.75);
            return defaultBounds;
        }

        /// <summary>
        /// Builds window bounds for a remote area: adds the chosen frame parts, limits each side to
        /// the monitor's working area, and centres the result in that area.
        /// </summary>
        internal Rect CalcWindowedBounds(Size remoteSize, IMonitor monitor, bool logicalSizeForRemote = true, 
            bool withTitlebar = true, bool withResizeBorder = true, bool withToolbar = true)
        {
            var windowFrameSize = (Vector) CalcWindowFrameSize(monitor, withTitlebar, withResizeBorder, withToolbar);
            // Example: 1280x720 logical at a 1.5 scale becomes 1920x1080 device units before the
            // frame is added.
            if (logicalSizeForRemote)
            {
                remoteSize = DpiAwareness.LogicalToDeviceUnits(remoteSize, monitor.DpiScale);
            }
            var optimalWindowSize = Vector.Add((Vector)remoteSize, windowFrameSize);
            var workingArea = (Vector)monitor.WorkingArea.Size;
            // Clamping means an oversized request fills the working area instead of overflowing
            // it; e.g. 1932x1160 in a 1920x1040 area becomes 1920x1040.
            optimalWindowSize.X = Math.Min(workingArea.X, optimalWindowSize.X.ToInt32());
            optimalWindowSize.Y = Math.Min(workingArea.Y, optimalWindowSize.Y.ToInt32());
            return monitor.WorkingArea.Center(optimalWindowSize.X, optimalWindowSize.Y);
        }

        /// <summary>
        /// Sums the frame in device units. Title bar and command bar heights come per monitor from
        /// the monitor service. The logical resize border is scaled by the monitor scale.
        /// </summary>
        private Size CalcWindowFrameSize(IMonitor monitor, bool withTitleBar, bool withResizeBorder, bool withToolbar)
        {
            Size result = new();
            if (withTitleBar)
            {
                result.Height += monitorService.GetWindowTitleBarHeightForMonitor(monitor.Index);
            }
            if (withResizeBorder)
            {
                var resizeBorder = ModernChromeWindow.LogicalResizeBorder;
                // The border counts on both left and right, e.g. a 4-unit border at scale 1.5 adds
                // 12.
                result.Width += 2 * resizeBorder.Width * monitor.Scale;
                // Vertically only one border plus one unit is added, e.g. (4 + 1) x 1.5 = 7.5.
                result.Height += (resizeBorder.Height + 1) * monitor.Scale;
            }
            if (withToolbar)
            {
                result.Height += monitorService.GetWindowCommandBarHeightForMonitor(monitor.Index);
            }
            return result;
        }

        /// <summary>
        /// Handles monitor configuration changes. It keeps the user's monitor selection if it is
        /// still valid, clears it otherwise, refreshes dependent bindings, and refits a fullscreen
        /// window to the new monitors.
        /// </summary>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            var monitors = SelectedScreens.Select(s => s.Index).ToList();
            // The selection is kept or dropped as a whole: one invalid index clears every index.
            if (monitors.Any() && !monitorService.IsValidateMonitors(monitors, out string error))
            {
                logger.For().Info("The selected screens are reset due to invalid selection: ({SelectedScreens})",
                    string.Join(",", monitors));
                monitors.Clear();
            }
            // The error is cleared because the selection is now either empty or valid.
            MonitorSelectionErrorMessage = string.Empty;
            FullscreenResetCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(Screens));
            RaisePropertyChanged(nameof(IsFullscreenVisible));
            RaisePropertyChanged(nameof(IsSelectiveMonitorVisible));

            // Notified before refilling, which starts from an empty selection.
            RaisePropertyChanged(nameof(SelectedScreens));
            SelectedScreens.Clear();
            // Indexes are mapped to the monitor objects of the new configuration rather than
            // reusing the old ones.
            SelectedScreens.AddRange(monitors.Select(i => monitorService.At(i)));

            // PKE-435 Sometimes the windowed size is changed by Windows, so correct it.
            if (IsFullscreen)
            {
                // Deferred to the window's dispatcher, and checked for disposal, since the window
                // may close before it runs.
                RemoteWindow.Async(() =>
                {
                    if (RemoteWindow.IsDisposed)
                    {
                        logger.For().Debug("The remote window has been disposed.");
                        return;
                    }
                    SetLastMonitor(GetLastMonitor());
                    // Resetting the windowed bounds to the default gives the window a fitting size
                    // for when it later leaves fullscreen.
                    RemoteWindow.WindowedBounds = CalcDefaultBounds();
                    EnterFullscreen();
                    if (RemoteWindow.IsVisible)
                    {
                        // Activation is queued once more, after the fullscreen change has been
                        // processed.
                        RemoteWindow.Async(() =>
                        {
                            RemoteWindow.SetActive();
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Queued on the window's dispatcher, with a disposal check, because work-area changes can
        /// arrive as the window closes.
        /// </summary>
        private void OnWorkareaChanged()
        {
            logger.For().Info("The workarea has changed.");
            RemoteWindow.Async(() =>
            {
                if (RemoteWindow.IsDisposed)
                {
                    logger.For().Debug("The remote window has been disposed.");
                    return;
                }
                // Entering fullscreen again refits the window to the new work area.
                if (IsFullscreen)
                {
                    EnterFullscreen();
                }
                // Only application sessions are told about the new work area.
                if (IsApplication)
                {
                    Session.WorkAreaChanged();
                }
            });
        }

        #endregion Multimon Handling

        /// <summary>
        /// True while the confirmation dialog is open, and while OnDisconnected closes the window,
        /// so a second close does not prompt again.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// Replaces closing with a confirmation. The close itself is always refused; on OK the
        /// session is disconnected instead.
        /// </summary>
        private async void OnConfirmDisconnection(object sender, CancelEventArgs e)
        {
            // Cancel must be set before the first await: an async void handler returns to the
            // caller there, and the close decision is read at that point.
            e.Cancel = true;
            if (isClosing)
            {
                logger.For().Trace("The confirmation dialog is already showing.");
                return;
            }
            isClosing = true;
            logger.For().Info("Show a dialog to confirm if the user wants to disconnect session.");

            // Desktop and application sessions get different captions; the desktop text includes
            // the logoff-after-disconnect minutes.
            var caption = session.IsDesktop
                ? localizer.GetString("DisconnectFromDesktop.Title")
                : localizer.GetString("DisconnectFromApplication.Title");
            var content = session.IsDesktop
                ? session.LogoffAfterDisconnectMins.GetDisconnectPrompt(localizer, false)
                : (string)localizer["DisconnectFromSession.Format", localizer["ApplicationSession.Text"]];

            var result = await ShowContentDialogAsync(
                (string)caption,
                content,
                (string)localizer.GetString("OK.Text"),
                (string)localizer.GetString("Cancel.Text"),
                ContentDialogButton.Primary).ConfigureAwait(true);

            // Only the primary button disconnects; Cancel or closing the dialog keeps the session.
            if (result == ContentDialogResult.Primary)
            {
                logger.For().Info("The user has conformed closing remote window.");
                if (RemoteWindow != null)
                {
                    // Hiding comes first, with the disconnect as its callback, so the window
                    // disappears before the session ends.
                    RemoteWindow.HideAsync(() => session?.Disconnect());
                }
                else
                {
                    session?.Disconnect();
                }
            }
            // Reset after either answer, so the next close attempt asks again.
            isClosing = false;
        }

        /// <summary>
        /// Called when the session connects. It stops any pending sign-in timeout, then shows
        /// desktop windows and applies the relative-mouse policy.
        /// </summary>
        public void OnConnected()
        {
            appSignInToken.Cancel();
            if (!IsApplication)
            {
                // Only desktop windows are shown here; application windows stay as the sign-in and
                // visibility requests left them.
                RemoteWindow.Visibility = Visibility.Visible;
                // Enforce relative movement if in kiosk mode.
                if (groupPolicies.EnableRelativeMouse == true)
                {
                    Session.RelativeMouseEnabled = true;
                }
            }
        }

        /// <summary>
        /// Closes the window without a prompt: removing the handler lets the close go through, and
        /// isClosing stays true until CloseAsync calls back.
        /// </summary>
        public void OnDisconnected(string error)
        {
            logger.For().Info("The session has been disconnected: {Message}.", error ?? "(empty)");
            RemoteWindow.Closing -= OnConfirmDisconnection;
            isClosing = true; //To prevent a potential unnecessary confirm prompt.
            RemoteWindow.CloseAsync(() => isClosing = false);
        }
        #endregion Remote Window Event Handlers

        #region Shade Bar
        private string monitorSelectionErrorMessage;
        /// <summary>
        /// An empty message marks the selection as valid; the setter re-evaluates the apply
        /// command, which requires an empty message.
        /// </summary>
        public string MonitorSelectionErrorMessage
        {
            get => monitorSelectionErrorMessage;
            set
            {
                SetProperty(ref monitorSelectionErrorMessage, value);
                FullscreenApplyCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Non-interactive and unattended apps never show drive, geolocation or webrtc sharing
        /// prompts; stored preferences decide instead.
        /// </summary>
        public bool SuppressSharingPrompt => app.NonInteractive || app.Unattended;
        
        /// <summary>
        /// Reads false when the session has no server. Setting it stores the value in the server
        /// preference when there is a server, and always applies it to the session.
        /// </summary>
        public bool ShadowSessionFitToViewer
        {
            get => Session.Server?.ServerPreference.ShadowSessionFitToViewer ?? false;
            set
            {
                var server = Session.Server;
                if (server != null)
                {
                    server.ServerPreference.ShadowSessionFitToViewer = value;
                }
                Session.SetFitToViewer(value);
                RaisePropertyChanged(nameof(ShadowSessionFitToViewer));
            }
        }

        /// <summary>
        /// Read live from the session; ResetVisibility and RestartVisibility combine these with the
        /// policies.
        /// </summary>
        public bool CanReset => Session.CanReset;
        public bool CanRestart => Session.CanRestart;

        #region Multimon Handling

        private DelegateCommand fullscreenCommand = null;

        /// <summary>
        /// One button toggles between ExitFullscreen and EnterFullscreen based on the current flag.
        /// </summary>
        public DelegateCommand FullscreenCommand => fullscreenCommand ??= 
            new DelegateCommand(() =>
            {
                if (IsFullscreen)
                {
                    ExitFullscreen();
                    return;
                }
                EnterFullscreen();
            });

        private DelegateCommand<SplitButton> fullscreenApplyCommand = null;

        /// <summary>
        /// Applies the monitor selection: closes the split button's flyout and re-enters
        /// fullscreen. It is enabled only while MonitorSelectionErrorMessage is empty.
        /// </summary>
        public DelegateCommand<SplitButton> FullscreenApplyCommand => fullscreenApplyCommand ??=
            new DelegateCommand<SplitButton>(
            (SplitButton fullscreenButton) =>
            {
                fullscreenButton?.Flyout?.Hide();
                EnterFullscreen();
            },
            (SplitButton button) => string.IsNullOrEmpty(MonitorSelectionErrorMessage));

        private DelegateCommand<SplitButton> fullscreenResetCommand = null;

        /// <summary>
        /// Clears the user's selection. A fullscreen window is refit to the initial or preferred
        /// monitors, and the command then disables itself because the selection is empty.
        /// </summary>
        public DelegateCommand<SplitButton> FullscreenResetCommand => fullscreenResetCommand ??=
            new DelegateCommand<SplitButton>(
            (SplitButton fullscreenButton) =>
            {
                fullscreenButton?.Flyout?.Hide();
                SelectedScreens.Clear();
                if (IsFullscreen)
                {
                    EnterFullscreen();
                }
                FullscreenResetCommand.RaiseCanExecuteChanged();
            },
            (SplitButton button) => SelectedScreens?.Any() == true);

        private DelegateCommand selectiveMonitorsChangedCommand = null;

        public DelegateCommand SelectiveMonitorsChangedCommand => selectiveMonitorsChangedCommand ??= 
            new DelegateCommand(() =>
            {
                // Only the error text from validation is used; it becomes the message that enables
                // or disables the apply command.
                monitorService.IsValidateMonitors(SelectedScreens.Select(s => s.Index).ToList(), out string error);
                logger.For().Debug("Selected screens is changed to ({SelectedScreen}): {Error}", 
                    string.Join(",", SelectedScreens.Select(s => s.Index)), error);
                MonitorSelectionErrorMessage = error;
                FullscreenResetCommand.RaiseCanExecuteChanged();
            });

        private DelegateCommand minimizeCommand = null;
        /// <summary>
        /// Minimizing is the only action; OnMinimize runs this same command.
        /// </summary>
        public DelegateCommand MinimizeCommand => minimizeCommand ?? 
            (minimizeCommand = new DelegateCommand(() =>
            {
                logger.For().Info("User clicked 'Minimize' button.");
                RemoteWindow.WindowState = WindowState.Minimized;
            }));

        #endregion Multimon Handling

        private DelegateCommand settingsCommand = null;
        /// <summary>
        /// Reuses an open settings dialog by activating it; otherwise a new general settings dialog
        /// opens for this session's server.
        /// </summary>
        public DelegateCommand SettingsCommand => settingsCommand ??=
            new DelegateCommand(() =>
            {
                logger.For().Info("User clicked 'Settings' button.");
                if (settingsDialog?.IsWindow == true)
                {
                    settingsDialog.Activate();
                }
                else
                {
                    settingsDialog = serverSettingsViewService.ShowDialog(session.Server, SettingType.General, session?.Id);
                }
            });

        /// <summary>
        /// Only forwarded to the window, which decides whether the shade bar may auto-hide while a
        /// command bar flyout is open.
        /// </summary>
        private bool isCommandbarFlyoutOpen;
        public bool IsCommandbarFlyoutOpen
        {
            get => isCommandbarFlyoutOpen;
            set
            {
                isCommandbarFlyoutOpen = value;
                RemoteWindow.EvaluateShadeBarAutoHideStatus(value);
            }
        }

        /// <summary>
        /// The command bar is hidden in fullscreen and in sign-in mode; both setters raise this
        /// change.
        /// </summary>
        public bool RemoteCommandBarVisible => !IsFullscreen && !SignInWindowMode;

        public CommandBarOverflowButtonVisibility OverflowButtonVisibility => !IsApplication ?
            CommandBarOverflowButtonVisibility.Auto : CommandBarOverflowButtonVisibility.Collapsed;

        /// <summary>
        /// A single monitor shows the plain fullscreen button, while more than one shows the
        /// monitor picker. Application sessions show neither.
        /// </summary>
        public bool IsFullscreenVisible => !IsApplication && monitorService.AllMonitors.Length == 1;

        public bool IsSelectiveMonitorVisible => !IsApplication && monitorService.AllMonitors.Length > 1;

        /// <summary>
        /// Hidden when the policy says so, and always in collaboration sessions.
        /// </summary>
        public bool CanShowSettings => !(groupPolicies.HideSettingsInDesktopToolbarMenu ?? false) && !IsCollaboration;

        private DelegateCommand disconnectCommand = null;
        /// <summary>
        /// Closing the window is the disconnect path; this command makes no session call itself.
        /// </summary>
        public DelegateCommand DisconnectCommand => disconnectCommand ??=
            new DelegateCommand(() =>
            {
                logger.For().Info("User clicked 'Close' or 'Disconnect' button.");
                RemoteWindow.Close();
            });

        private DelegateCommand logoffCommand = null;
        /// <summary>
        /// Logoff, reset and restart each need the user's confirmation in a content dialog before
        /// the session call.
        /// </summary>
        public DelegateCommand LogoffCommand => logoffCommand ??=
                 new DelegateCommand(async () =>
                 {
                     var result = await ShowContentDialogAsync(
                         (string)localizer.GetString("LogoffFromDesktop.Title"),
                         (string)localizer.GetString("LogoffFromDesktop.Text"),
                         (string)localizer.GetString("OK.Text"),
                         (string)localizer.GetString("Cancel.Text")).ConfigureAwait(true);

                     if (result == ContentDialogResult.Primary)
                     {
                         Session.Logoff();
                     }
                 });
        private DelegateCommand resetCommand = null;
        public DelegateCommand ResetCommand => resetCommand ??=
                        new DelegateCommand(async () =>
                        {
                            var result = await ShowContentDialogAsync(
                                (string)localizer.GetString("ResetDesktopConfirm.Text"),
                                (string)localizer.GetString("ResetDesktopDescription.Text"),
                                (string)localizer.GetString("OK.Text"),
                                (string)localizer.GetString("Cancel.Text")).ConfigureAwait(true);

                            if (result == ContentDialogResult.Primary)
                            {
                                Session.Reset();
                            }
                        });

        public bool ResetVisibility => !(groupPolicies.HideResetDesktopInDesktopToolbarMenu ?? false) && CanReset;

        private DelegateCommand restartCommand = null;
        public DelegateCommand RestartCommand => restartCommand ??=
                        new DelegateCommand(async () =>
                        {
                            var result = await ShowContentDialogAsync(
                                (string)localizer.GetString("RestartDesktopConfirm.Text"),
                                (string)localizer.GetString("RestartDesktopDescription.Text"),
                                (string)localizer.GetString("OK.Text"),
                                (string)localizer.GetString("Cancel.Text")).ConfigureAwait(true);

                            if (result == ContentDialogResult.Primary)
                            {
                                session?.Restart();
                            }
                        });

        #region IControl_AboutCommand

        private IDialogWindowEx aboutDialog;
        private IDialogWindowEx settingsDialog;

        private DelegateCommand aboutCommand = null;
        public DelegateCommand AboutCommand => aboutCommand ??=
                        new DelegateCommand(() =>
                        {
                            logger.For().Info("User clicked 'About' button.");
                            if (aboutDialog?.IsWindow == true)
                            {
                                aboutDialog.Activate();
                            }
                            else
                            {
                                // The null-conditional means no dialog opens when no about view
                                // service was supplied.
                                aboutDialog = aboutViewService?.ShowDialog();
                            }
                        });
        #endregion

        #region IControl_SwitchToOtherDesktopCommand

        private DelegateCommand tabletModeKeyboardCommand = null;
        public DelegateCommand TabletModeKeyboardCommand => tabletModeKeyboardCommand ??=
                        new DelegateCommand(() =>
                        {
                            logger.For().Info("User clicked 'Keyboard' button.");
                            // Toggles the touch keyboard, then grabs input for the session, as the
                            // comment below explains.
                            keyboardService?.ToggleTouchKeyboard();
                            // The remote session window needs grab keyboard. Otherwise, input keys would go to the main window.
                            Session.RequestGrab(300);
                        });

        private DelegateCommand switchToOtherDesktopCommand = null;
        /// <summary>
        /// Brings the main client window back by publishing ClientShowEvent. It is enabled only
        /// when the application service allows showing the main window.
        /// </summary>
        public DelegateCommand SwitchToOtherDesktopCommand => switchToOtherDesktopCommand ??= 
                        new DelegateCommand(
                            () =>
                            {
                                logger.For().Info("The user clicked 'Switch to Other Desktop'.");
                                serverService.IsBackground = false;
                                eventAggregator.GetEvent<ClientShowEvent>().Publish();
                            }, 
                            () => CanShowSwitchToOtherDesktop
                        );

        #endregion IControl_SwitchToOtherDesktopCommand

        public bool CanShowSwitchToOtherDesktop {  get => applicationService.CanShowMainWindow; }

        public bool RestartVisibility => !(groupPolicies.HideRestartDesktopInDesktopToolbarMenu ?? false) && CanRestart;

        public bool HelpCommandVisibility => !(groupPolicies.HideHelpInDesktopToolbarMenu ?? false);

        /// <summary>
        /// Closes the about and settings dialogs, then disables session input while the content
        /// dialog is open and re-enables it afterwards.
        /// </summary>
        private async Task<ContentDialogResult> ShowContentDialogAsync(
            string title, string content, string primaryButton, string secondaryButton,
            ContentDialogButton defaultButton = ContentDialogButton.Primary)
        {
            if (aboutDialog?.IsWindow == true)
            {
                aboutDialog.Close();
            }
            if (settingsDialog?.IsWindow == true)
            {
                settingsDialog.Close();
            }
            Session.IsEnabled = false;
            var result = await RemoteWindow.ShowContentDialogAsync(title, content,
                primaryButton, secondaryButton, defaultButton);
            Session.IsEnabled = true;

            return result;
        }
        #endregion Shade Bar

        #region Dialog

        #region IControl_SessionUsbCommand

        private ISessionView usbSettings;
        /// <summary>
        /// Created once for the session present at first access; assigning a different Session
        /// later does not rebuild it.
        /// </summary>
        public ISessionView UsbSettings => usbSettings ??= sessionViewFactory.CreateSessionUsbView(session);

        #endregion IControl_SessionUsbCommand

        private DelegateCommand sendCADCommand = null;
        public DelegateCommand SendCADCommand => sendCADCommand ??=
                new DelegateCommand(() =>
                {
                    Session.SendCAD();
                });

        #region IControl_BluetoothCommand

        public bool BluetoothVisibility
        {
            get
            {
                // A set policy wins; otherwise the user preference decides.
                return groupPolicies.ShowBluetoothIcon ?? preference.ShowBluetoothIcon;
            }
        }

        private DelegateCommand bluetoothCommand = null;
        public DelegateCommand BluetoothCommand => bluetoothCommand ??=
                new DelegateCommand(() =>
                {
                    // Opens the system Bluetooth settings page through the ms-settings URI scheme.
                    launcherService.Launch("ms-settings:bluetooth");
                });

        #endregion IControl_BluetoothCommand
        #endregion Dialog

        #region File Drive Sharing

        /// <summary>
        /// Static, so one answer covers every remote window in the process; later sessions apply
        /// settings without asking again.
        /// </summary>
        public static bool DriveSharingPrompted { get; private set; }

        public void UpdateDriveSharing(bool autoAccessRemovable, IList<string> sharingFolders)
        {
            logger.For().Info("Updating folder redirection settings: {count} folders, removable: {enabled}.",
                sharingFolders.Count, autoAccessRemovable);
            // Marking prompted before applying keeps the prompt from reappearing for later
            // redirection-ready events.
            DriveSharingPrompted = true;
            Session.ApplyFolderRedirectionSetting(autoAccessRemovable, sharingFolders);
        }

        public void OnFolderRedirectionReady(ElbelixFolderRedirectionMode mode)
        {
            if (groupPolicies.DisableSharing ?? false)
            {
                logger.For().Info("Folder redirection is disabled by policy.");
                return;
            }

            // The prompt appears only in Normal mode, for an interactive app, on first use, and
            // when the user has not suppressed it; in every other case the stored settings are
            // applied silently.
            if (mode == ElbelixFolderRedirectionMode.Normal && !SuppressSharingPrompt && !DriveSharingPrompted && !preference.SharingPromptSuppressed)
            {
                var dialog = Container.Resolve<DriveSharingPromptDialogViewModel>();
                RemoteWindow.ShowDialog<DriveSharingPromptDialogView>(dialog);
            }
            else
            {
                UpdateDriveSharing(preference.SharingAccessRemovable, preference.SharingDirectories.ToList());
            }
        }

        #endregion File Drive Sharing

        #region File Copy

        private FileCopyProgressWindowViewModel fileCopyProgress;

        /// <summary>
        /// Closing goes through the progress view model's cancel command rather than closing its
        /// window directly.
        /// </summary>
        public void CloseFileCopyProgressDialog()
        {
            fileCopyProgress?.CancelCommand.Execute();
        }

        /// <summary>
        /// Progress below 0 means failure and cancels the dialog. Values 0 to 99 open a single
        /// progress dialog on first report. 100 or more is logged as complete. Any non-negative
        /// value is forwarded to an open dialog.
        /// </summary>
        public void OnFileCopyProgress(FileCopyType type, int progress)
        {
            if (progress < 0)
            {
                logger.For().Warn("File copy for {FileCopyType} failed: {progress}.", type, progress);
                fileCopyProgress?.CancelCommand.Execute();
                return;
            }

            if (progress < 100)
            {
                if (fileCopyProgress == null)
                {
                    // The copy type is passed to the container as a (Type, value) pair for
                    // constructing the view model.
                    fileCopyProgress = Container.Resolve<FileCopyProgressWindowViewModel>((typeof(FileCopyType), type));
                    // The close callback clears the field, so the next copy below 100 opens a
                    // fresh dialog.
                    RemoteWindow.ShowDialog<FileCopyProgressWindow>(fileCopyProgress, callback: () =>
                    {
                        logger.For().Debug("Progress window for {FileCopyType} is closed.", type);
                        fileCopyProgress = null;
                    });
                }
            }
            else
            {
                logger.For().Info("File copy for {FileCopyType} completed.", type);
            }

            fileCopyProgress?.UpdateProgress(progress);
        }

        /// <summary>
        /// Closes any progress dialog first, then shows an error dialog for the same copy type.
        /// </summary>
        public void OnFileCopyError(FileCopyType type)
        {
            logger.For().Warn("File copy for {FileCopyType} failed.", type);
            CloseFileCopyProgressDialog();
            var errorWindow = Container.Resolve<FileCopyErrorWindowViewModel>((typeof(FileCopyType), type));
            RemoteWindow.ShowDialog<FileCopyErrorWindow>(errorWindow);
        }

        public void CancelFileCopy(FileCopyType type)
        {
            logger.For().Info("File copy for {FileCopyType} is canceled.", type);
            // Clipboard copies are cancelled as paste; every other copy type is treated as drag
            // and drop.
            if (type == FileCopyType.Clipboard)
                Session.CancelFileCopyPaste();
            else
                Session.CancelFileDragDrop();
        }

        #endregion File Copy

        #region Geolocation sharing

        /// <summary>
        /// Static like DriveSharingPrompted: once answered, the geolocation prompt is not shown
        /// again in this process.
        /// </summary>
        public static bool GeolocationSharingPrompted { get; private set; }

        public void UpdateGeolocationRedirection(bool allowed)
        {
            logger.For().Info("Accessing to geolocation is {allowed} by user.", allowed ? "allowed" : "denied");
            GeolocationSharingPrompted = true;
            Session.SetGeolocationRedirectionEnabled(allowed);
        }

        public void OnGeolocationRedirectionRequested()
        {
            logger.For().Info("Requesting to access to geolocation.");
            // The prompt is shown when the preference asks for it and the app is interactive and
            // has not asked yet. Otherwise access is enabled only if the preference allows it; if
            // not, nothing is sent.
            if (preference.GeoSharingPrompt && !SuppressSharingPrompt && !GeolocationSharingPrompted)
            {
                var dialog = Container.Resolve<GeolocationSharingPromptViewModel>();
                RemoteWindow.ShowDialog<GeolocationSharingPromptWindow>(dialog);
            }
            else if (preference.GeoSharingAllowed)
            {
                logger.For().Info("Accessing to geolocation is allowed automatically.");
                Session.SetGeolocationRedirectionEnabled(true);
            }
        }

        #endregion Geolocation sharing

        #region Network Quality

        public void OnNetworkQualitySettingEnableDisplayUpdate(bool enableDisplay)
        {
            // A user who chose the network indicator setting manually keeps it; the remote setting
            // is ignored.
            if (!preference.DisableDisplayNetworkStateManually)
            {
                preference.DisableDisplayNetworkState = !enableDisplay;
            }
        }

        public void OnNetworkQualitySettingIntervalUpdate(uint interval)
        {
            // The interval is stored regardless; OnNetworkQualityUpdated ignores it when manual
            // mode is on or the value is 0.
            preference.DisplayNetworkStateInterval = interval;
        }

        /// <summary>
        /// Time of the last warning shown and whether one has ever been shown; together they
        /// throttle repeated warnings.
        /// </summary>
        private DateTime lastInfoBarTime;
        private bool displayedInfoBar;
        /// <summary>
        /// Shows an unstable-network infobar for poor quality, at most once per interval, and only
        /// while the session is activated and the infobar has not been dismissed.
        /// </summary>
        public void OnNetworkQualityUpdated(IElbelixNetworkQualityState networkQuality)
        {
            if (preference.DisableDisplayNetworkState) return;

            if (session?.IsActivated != true)
            {
                logger.For().Trace("Ignored the network quality state due to the session is not activated.");
                return;
            }

            // Default interval of 5 minutes, replaced by a non-zero stored interval unless the
            // user set the display manually.
            uint displayInterval = 5;
            if (!preference.DisableDisplayNetworkStateManually && preference.DisplayNetworkStateInterval != 0)
            {
                displayInterval = preference.DisplayNetworkStateInterval;
            }

            var hwnd = RemoteWindow.GetFocusedWindow();
            // The state is read from the parameter bag under the "@QualityState" key.
            var networkQualityState = networkQuality.Parameters.GetValue<ElbelixNetworkQuality>("@QualityState");

            if (infobarService.GetDismissed(hwnd))
            {
                return;
            }

            // Only POOR shows anything; other states above EXCELLENT pass this check and then do
            // nothing.
            if (networkQualityState > ElbelixNetworkQuality.ELBELIX_NETWORK_QUALITY_EXCELLENT)
            {
                if (networkQualityState == ElbelixNetworkQuality.ELBELIX_NETWORK_QUALITY_POOR)
                {
                    // On the first poor report the last time is set to now, so the duration is
                    // zero and the warning shows at once.
                    var now = displayedInfoBar ? DateTime.Now : lastInfoBarTime = DateTime.Now;
                    displayedInfoBar = true;

                    var duration = now - lastInfoBarTime;
                    // Example with a 5-minute interval: shown at 10:00, a report at 10:03 is
                    // skipped, and one at 10:06 shows again and restarts the interval.
                    if (duration.TotalMinutes > 0 && duration.TotalMinutes < displayInterval)
                    {
                        return;
                    }

                    lastInfoBarTime = now;
                    infobarService.Show(hwnd, (string)localizer["RemoteDesktopNetworkUnstable.Text"]);
                }
            }
        }

        /// <summary>
        /// Countdown shown by the reconnecting overlay; RemainingTime is bound through DataContext
        /// = this.
        /// </summary>
        private DispatcherTimer reconnectingTimer;
        private TimeSpan remainingTime;
        public TimeSpan RemainingTime { get => remainingTime; set { SetProperty(ref remainingTime, value); } }

        /// <summary>
        /// Disables input to the session and window and starts a 120-second countdown that ticks
        /// once per second.
        /// </summary>
        public void OnReconnecting()
        {
            Session.IsEnabled = false;
            RemoteWindow.IsRemoteEnabled = false;
            RemainingTime = TimeSpan.FromSeconds(120);
            reconnectingTimer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            reconnectingTimer.Tick += (_, __) =>
            {
                RemainingTime -= TimeSpan.FromSeconds(1);
                // Exact equality works because the time drops by whole seconds from 120, so the
                // timer stops at zero rather than going negative.
                if (RemainingTime.TotalSeconds == 0)
                {
                    reconnectingTimer.IsEnabled = false;
                }
            };

            // The overlay binds to this view model, so its countdown follows RemainingTime.
            RemoteWindow.ShowOverlaidContent(new ReconnectingView { DataContext = this });
            reconnectingTimer.IsEnabled = true;
        }

        /// <summary>
        /// Stops the countdown if it is still running, removes the overlay, and re-enables input.
        /// </summary>
        public void OnReconnected()
        {
            if (reconnectingTimer != null)
            {
                reconnectingTimer.IsEnabled = false;
                reconnectingTimer = null;
            }

            RemoteWindow.HideOverlaidContent();
            Session.IsEnabled = true;
            RemoteWindow.IsRemoteEnabled = true;
        }
        #endregion

        #region ScreenCapture

        /// <summary>
        /// Shown only for desktop sessions with capture enabled; OnScreenCaptureReady refreshes it.
        /// </summary>
        public bool ScreenCaptureVisibility => !IsApplication && session.ScreenCaptureEnabled;

        private bool screenCaptureReady;
        public bool ScreenCaptureReady { get => screenCaptureReady; private set { SetProperty(ref screenCaptureReady, value); } }

        private DelegateCommand sendScreenCaptureCommand = null;
        /// <summary>
        /// Readiness stays false until OnScreenCaptureReady or CancelScreenCapture sets it back.
        /// The capture is sent at once when the prompt is suppressed; otherwise the prompt dialog
        /// is shown.
        /// </summary>
        public DelegateCommand SendScreenCaptureCommand => sendScreenCaptureCommand ??=
                new DelegateCommand(() =>
                {
                    var suppressed = preference.ScreenCapturePromptSuppressed;

                    logger.For().Info("User is requesting to capture a screenshot. The prompt is {suppressed}.",
                        suppressed ? "suppressed" : "not suppressed");

                    // Resets the readiness, before the screenshot is completed.
                    ScreenCaptureReady = false;

                    if (suppressed)
                    {
                        SendScreenCapture();
                    }
                    else
                    {
                        var dialog = Container.Resolve<ScreenCapturePromptDialogViewModel>();
                        RemoteWindow.ShowDialog<ScreenCapturePromptDialogView>(dialog);
                    }
                });

        /// <summary>
        /// Sends the request; nothing happens when there is no session.
        /// </summary>
        public void SendScreenCapture()
        {
            logger.For().Debug("Sending request to capture a screenshot.");
            session?.SendScreenCapture();
        }

        /// <summary>
        /// Cancelling only restores readiness; no request was sent.
        /// </summary>
        public void CancelScreenCapture()
        {
            logger.For().Info("The request is canceled.");
            ScreenCaptureReady = true;
        }

        /// <summary>
        /// The visibility is refreshed before readiness is restored.
        /// </summary>
        public void OnScreenCaptureReady()
        {
            logger.For().Debug("Screen capture is ready.");
            RaisePropertyChanged(nameof(ScreenCaptureVisibility));
            ScreenCaptureReady = true;
        }

        #endregion ScreenCapture

        #region Webrtc sharing

        /// <summary>
        /// Silently grants or denies webrtc sharing permission according settings or policies.
        /// </summary>
        /// <param name="response"> Sets WebrtcSharingPermission: -1 for not sure, 0 for deny, 1 for grant. </param>
        public void PermitWebrtcSharing(WebrtcSharingResponse response)
        {
            // With the preference suppressing prompts, the stored choice grants or denies. Without
            // it the permission is Undefined, which is also the result for silent or unattended
            // requests.
            if (preference.WebrctSuppressSharingPrompt)
            {
                response.WebrtcSharingPermission = preference.WebrtcSharingAllowed ? ElbelixWebrtcSharingPerm.Allow : ElbelixWebrtcSharingPerm.Deny;
            }
            else
            {
                response.WebrtcSharingPermission = ElbelixWebrtcSharingPerm.Undefined;
            }

            logger.For().Info("Permit webrtc sharing: {Perm}.", response.WebrtcSharingPermission);
            // The permission is written to the response first and then sent through
            // SetWebrtcSharingPerm.
            response.SetWebrtcSharingPerm();
        }

        public void OnWebrtcSharingPermRequested(WebrtcSharingResponse response)
        {
            logger.For().Info("Requesting to access to webrtc sharing: Silent: {Silent}.", response.Silent);
            // Silent requests, non-interactive or unattended apps, and a suppressing preference
            // all skip the dialog and are answered by PermitWebrtcSharing.
            if (response.Silent || SuppressSharingPrompt || preference.WebrctSuppressSharingPrompt)
            {
                PermitWebrtcSharing(response);
            }
            else
            {
                // The consent dialog receives the response as a (Type, value) pair so it can
                // answer the same request.
                var dialog = Container.Resolve<WebrtcSharingConsentDialogViewModel>((typeof(WebrtcSharingResponse), response));
                RemoteWindow.ShowDialog<WebrtcSharingConsentDialog>(dialog);
            }
        }

        #endregion  Webrtc sharing
    }
}

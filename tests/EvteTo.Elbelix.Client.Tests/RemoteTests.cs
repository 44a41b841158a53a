/*
 * Runs the remote window's view model and its prompt dialogs against HostFake proxies, so no WPF
 * window is created. The constructor wires one shared call log, calls. Session methods other than
 * property accessors, the dialog service's ShowContentDialogAsync, and Close all append to it, so
 * each test can assert the exact order of side effects. The preference fake stores each setter's
 * value in prefs under the property name, and its getters return those values. The answer field
 * decides what every confirmation dialog returns. The container resolves IRemoteWindowService to
 * the fake window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging.Abstractions;
using ModernWpf.Controls;
using Prism.Events;
using Xunit;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Remote.Services;
using EvteTo.Elbelix.Client.Remote.ViewModels;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// 002's view models over fakes of the session, the remote window (its dialog service) and the
    /// view model's service container; no window is created.
    /// </summary>
    public class RemoteTests
    {
        /// <summary>
        /// A call with exactly one argument is logged as Name(argument); any other call is logged
        /// by name alone. Confirmations are logged as "confirm " followed by the dialog's first
        /// argument.
        /// </summary>
        private readonly List<string> calls = new List<string>();
        private readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        private readonly IPreference preference;
        private readonly ISession session;
        private readonly IServiceContainer container;
        private readonly RemoteWindowViewModel model;
        /// <summary>
        /// Primary stands for a confirmed dialog; a test sets Secondary to decline.
        /// </summary>
        private ContentDialogResult answer = ContentDialogResult.Primary;

        public RemoteTests()
        {
            preference = HostFake<IPreference>.Create((method, args) =>
            {
                // Substring(4) drops the get_ or set_ prefix, so a setter and its getter share one
                // key. For example, set_GeoSharingAllowed and get_GeoSharingAllowed both use
                // GeoSharingAllowed.
                var name = method.Name.Substring(4);
                if (method.Name.StartsWith("set_")) { prefs[name] = args[0]; return null; }
                return prefs.TryGetValue(name, out var value) ? value : HostFake.Default(method);
            });
            session = HostFake<ISession>.Create((method, args) =>
            {
                // Property accessors are left out, so reading or binding session state does not
                // appear in the log.
                if (!method.Name.StartsWith("get_") && !method.Name.StartsWith("set_"))
                {
                    // The single argument is formatted with ToString, so a bool is logged as False
                    // or True, as the geolocation test expects.
                    calls.Add(args.Length == 1 ? $"{method.Name}({args[0]})" : method.Name);
                }
                return HostFake.Default(method);
            });
            var remoteWindow = HostFake<IRemoteWindowService>.Create((method, args) =>
            {
                switch (method.Name)
                {
                    case "ShowContentDialogAsync":
                        calls.Add($"confirm {args[0]}");
                        // An already completed task lets the command's await continue
                        // synchronously, so the log is complete by the time Execute returns.
                        return Task.FromResult(answer);
                    case "Close":
                        calls.Add("Close");
                        return null;
                    default:
                        return HostFake.Default(method);
                }
            });
            container = HostFake<IServiceContainer>.Create((method, args) =>
            {
                // Any member other than Resolve answers null.
                if (method.Name != "Resolve")
                {
                    return null;
                }
                // The requested type is read from the invoked method's return type. Only a request
                // typed as IRemoteWindowService gets the fake window; anything else gets
                // HostFake's default.
                var type = method.ReturnType;
                if (type == typeof(IRemoteWindowService)) return remoteWindow;
                return HostFake.Default(method);
            });
            var localizer = HostFake<IStringLocalizer>.Create((method, args) =>
                method.Name == "get_Item" ? new LocalizedString((string)args[0], (string)args[0]) : HostFake.Default(method));
            // FakeApp gets this process's id and the preference fake; every other service is an
            // empty HostFake proxy. Session is set after the constructor has run.
            model = new RemoteWindowViewModel(new FakeApp(Environment.ProcessId, null, HostFake<IGroupPolicies>.Create(), preference),
                container, new EventAggregator(), localizer, HostFake<IApplicationCommands>.Create(),
                HostFake<IApplicationService>.Create(), HostFake<IMonitorService>.Create(), HostFake<IServerService>.Create(),
                HostFake<IKeyboardService>.Create(), HostFake<ILauncherService>.Create(), HostFake<IInfoBarService>.Create(),
                HostFake<ISessionViewFactory>.Create(), HostFake<IAboutViewService>.Create(), HostFake<IServerSettingsViewService>.Create())
            {
                Session = session,
            };
        }

        [Fact]
        public void LogoffResetAndRestartAskFirstThenCallTheSession()
        {
            // When the dialog is declined, the confirmation is still logged, but the session's
            // Logoff must not be called.
            answer = ContentDialogResult.Secondary;
            model.LogoffCommand.Execute();
            Assert.DoesNotContain("Logoff", calls);

            answer = ContentDialogResult.Primary;
            // The log is cleared so that only the confirmed run is compared. Each command shows
            // its own confirmation text before its session call.
            calls.Clear();
            model.LogoffCommand.Execute();
            model.ResetCommand.Execute();
            model.RestartCommand.Execute();
            Assert.Equal(new[]
            {
                "confirm LogoffFromDesktop.Title", "Logoff",
                "confirm ResetDesktopConfirm.Text", "Reset",
                "confirm RestartDesktopConfirm.Text", "Restart",
            }, calls);
        }

        [Fact]
        public void DisconnectClosesTheWindowWhoseClosingAsksFirst()
        {
            // The confirmation is subscribed to Closing by OnRemoteWindowAttached, which names
            // PresentationCore types and so cannot run here; the command itself closes the window.
            model.DisconnectCommand.Execute();
            // Only Close is logged: the command shows no confirmation of its own.
            Assert.Equal(new[] { "Close" }, calls);
        }

        [Fact]
        public void TheSessionRefreshesTheWindowBindings()
        {
            // The session window binds its command bar before the factory hands it the session.
            var changed = new List<string>();
            model.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
            // Assigning the same session again must still raise PropertyChanged. The empty
            // property name is the INotifyPropertyChanged convention for "all properties", which
            // refreshes every binding.
            model.Session = session;
            Assert.Contains(string.Empty, changed);
        }

        [Fact]
        public void CtrlAltDelReachesTheSession()
        {
            // The command reaches the session directly, with no confirmation dialog.
            model.SendCADCommand.Execute();
            Assert.Equal(new[] { "SendCAD" }, calls);
        }

        [Fact]
        public void GeolocationPromptAnswersTheSession()
        {
            // Denying both calls the session with false and stores false under GeoSharingAllowed
            // in the preference fake.
            new GeolocationSharingPromptViewModel(container, preference, model).DenyGeoSharingCommand.Execute();
            Assert.Equal(new[] { "SetGeolocationRedirectionEnabled(False)" }, calls);
            Assert.Equal(false, prefs["GeoSharingAllowed"]);
        }

        [Fact]
        public void DriveSharingPromptAnswersTheSession()
        {
            // The list is seeded so that get_SharingDirectories returns a list for the prompt to
            // add to, rather than the fake's default.
            prefs["SharingDirectories"] = new List<string>();
            var prompt = new DriveSharingPromptDialogViewModel(container, preference, model, HostFake<IImageService>.Create(),
                HostFake<ISystemEnvironment>.Create((m, a) => m.Name == "get_HomePath" ? "/home/user" : HostFake.Default(m)));
            prompt.AllowShareHomeAndRemovableCommand.Execute();
            Assert.Equal(new[] { "ApplyFolderRedirectionSetting" }, calls);
            // The cast is needed because prefs holds plain objects.
            Assert.Equal(new[] { "/home/user" }, (IEnumerable<string>)prefs["SharingDirectories"]);
            Assert.Equal(true, prefs["SharingAccessRemovable"]);
        }

        [Fact]
        public void ScreenCapturePromptAnswersTheSession()
        {
            new ScreenCapturePromptDialogViewModel(container, preference, model).AllowScreenCaptureCommand.Execute();
            Assert.Equal(new[] { "SendScreenCapture" }, calls);
        }

        [Fact]
        public void CallsSharingPromptAnswersTheSession()
        {
            // Records the permission in each result passed to SetWebrtcSharingPerm, which is the
            // only effect this test checks.
            var results = new List<ElbelixWebrtcSharingPerm>();
            var sdkSession = HostFake<IElbelixSession>.Create((method, args) =>
            {
                if (method.Name == "SetWebrtcSharingPerm") results.Add(((ElbelixWebrtcSharingResult)args[0]).permission);
                return HostFake.Default(method);
            });
            // The response wraps the SDK session fake and an empty request. Allowing must reach
            // SetWebrtcSharingPerm exactly once, with Allow.
            var response = new WebrtcSharingResponse(sdkSession, new ElbelixWebrtcSharingRequest());
            new WebrtcSharingConsentDialogViewModel(container, preference, HostFake<IStringLocalizer>.Create(), model, response)
                .AllowWebrtcSharingCommand.Execute();
            Assert.Equal(new[] { ElbelixWebrtcSharingPerm.Allow }, results);
        }

        [Fact]
        public void FileCopyProgressTracksProgressAndCancel()
        {
            var progress = new FileCopyProgressWindowViewModel(container, NullLogger.Instance, FileCopyType.Clipboard, model);
            progress.UpdateProgress(40);
            Assert.Equal(40, progress.Progress);
            // A value above the range is capped: 150 reads back as 100.
            progress.UpdateProgress(150);
            Assert.Equal(100, progress.Progress);
            progress.CancelCommand.Execute();
            // Cancel goes to the session as CancelFileCopyPaste.
            Assert.Equal(new[] { "CancelFileCopyPaste" }, calls);
        }

        [Fact]
        public void CommandBarFlyoutsTellTheWindowWhileTheyAreOpen()
        {
            // A flyout's popup lies outside the shade bar, which stays shown while the view model's
            // IsCommandbarFlyoutOpen is set. The view can't be created here, so its compiled XAML's
            // event hook-ups and its handlers are read; naming its type in code would load PresentationCore.
            var view = typeof(RemoteWindowViewModel).Assembly.GetType("EvteTo.Elbelix.Client.Remote.Views.RemoteCommandBar");
            // Each entry is "event handler". handler holds the last method of the view seen in
            // Connect, and the next add_ call pairs that method with the event.
            var hooks = new List<string>();
            string handler = null;
            foreach (var called in UITests.Called(view.GetMethod("System.Windows.Markup.IComponentConnector.Connect", BindingFlags.NonPublic | BindingFlags.Instance)))
            {
                if (called.DeclaringType == view)
                {
                    handler = called.Name;
                }
                else if (called.Name.StartsWith("add_") && handler != null)
                {
                    hooks.Add($"{called.Name.Substring(4)} {handler}");
                    // The handler is consumed once paired, so a later add_ call without a new view
                    // method adds no entry.
                    handler = null;
                }
            }
            // True if the method calls set_IsCommandbarFlyoutOpen itself, or through any method of
            // the view that it calls. The recursion goes only into methods declared on the view.
            bool setsFlyoutOpen(MethodBase method) => UITests.Called(method).Any(called =>
                called.Name == "set_IsCommandbarFlyoutOpen" || called.DeclaringType == view && setsFlyoutOpen(called));

            // Exactly these four hook-ups, in this order.
            Assert.Equal(new[] { "Opening OnFlyoutOpening", "Closed OnFlyoutClosed", "Opening OnUsbFlyoutOpening", "Closed OnUsbFlyoutClosed" }, hooks);
            // The hook is passed as the message, so a failure names the handler that does not set
            // the flag.
            Assert.All(hooks, hook => Assert.True(setsFlyoutOpen(view.GetMethod(hook.Split(' ')[1], BindingFlags.NonPublic | BindingFlags.Instance)), hook));
        }
    }
}

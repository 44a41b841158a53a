/*
 * Drives the shared client updater and turns its results into UI events. Startup does nothing when
 * policy forbids updates. Otherwise it hooks the updater's four callbacks and subscribes three
 * UI-thread events. It applies an update URL only if it passes IsSecureUrl, sets the updater
 * locale and may schedule a check in 30 seconds. The updater callbacks republish through the event
 * aggregator, and this service reacts to some of those events itself. A detected version can open
 * the update window, and a finished download opens a confirm dialog that installs and shuts down.
 * Shutdown reverses the hooks and cancels the pending check, and isRunning stops CheckForUpdates
 * from running before Startup or after Shutdown.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI.Services;

public class AutoUpdateService : IAutoUpdateService, IDisposable
{
    /// <summary>
    /// 30000 ms, which is 30 seconds.
    /// </summary>
    private const int AutoCheckDelayMS = 30000;
    private readonly IApplication app;
    private readonly IClientService clientService;
    private readonly IContentDialogService contentDialogService;
    private readonly IEventAggregator eventAggregator;
    private readonly ILogger logger;
    private readonly IServerService serverService;
    private IGroupPolicies groupPolicies;
    private bool disposed;
    private bool isRunning;
    private IPreference preference;
    private CancellationTokenSource autoUpdateCancellation;
    private AutoUpdateView autoUpdateView;

    public AutoUpdateService(IApplication app, IContentDialogService contentDialogService, IEventAggregator eventAggregator, IClientService clientService, IServerService serverService)
    {
        this.app = app;
        logger = app.GetLogger<AutoUpdateService>();
        groupPolicies = app.Policies;
        preference = app.Preference;
        this.contentDialogService = contentDialogService;
        this.eventAggregator = eventAggregator;
        this.clientService = clientService;
        this.serverService = serverService;
    }

    /// <summary>
    /// ElbelixClientUpdater.Current() is called on every access rather than stored in a field.
    /// </summary>
    private ElbelixClientUpdater Updater
    {
        get { return ElbelixClientUpdater.Current(); }
    }

    public bool AutoCheckForUpdate
    {
        // Policy has the final say: an explicit AutoUpdateAllowed of false turns checks off.
        // Otherwise a policy AutoCheckForUpdate value, when the policy gives one, overrides the
        // preference. Only an explicit false disables checks, so no value from either source
        // counts as enabled.
        get { return groupPolicies.AutoUpdateAllowed != false && (groupPolicies?.AutoCheckForUpdate ?? preference?.AutoCheckForUpdate) != false; }
    }

    public bool AutoUpdateMessagePopUp
    {
        // A policy value of true or false decides the result; only a null policy value falls back
        // to the preference. Here the default is false, unlike AutoCheckForUpdate.
        get { return groupPolicies?.AutoUpdateMessagePopUp == true || (groupPolicies?.AutoUpdateMessagePopUp == null && (preference?.AutoUpdateMessagePopUp ?? false)); }
    }

    public string ProductBuild
    {
        // Rewrites the build into the form CompareTo splits. For example, "8.1.0(12345)" becomes
        // "8.1.0-12345".
        get { return clientService.ProductBuild.Replace("(", "-").Replace(")", ""); }
    }

    public INewVersionInfo NewVersion { get; set; }

    public void Startup(string updateUrl = null)
    {
        if (groupPolicies.AutoUpdateAllowed == false)
        {
            return;
        }

        isRunning = true;

        Updater.NewVersionDetected.Handler += NewVersionDetectedHandler;
        Updater.NewVersionNotFound.Handler += NewVersionNotFoundHandler;
        Updater.UpdateProgress.Handler += UpdateProgressHandler;
        Updater.DownloadResult.Handler += DownloadResultHandler;
        eventAggregator.GetEvent<CheckForAutoUpdateEvent>().Subscribe(OnCheckForUpdates, ThreadOption.UIThread);
        eventAggregator.GetEvent<NewVersionAvailableEvent>().Subscribe(OnNewVersionAvailable, ThreadOption.UIThread);
        eventAggregator.GetEvent<NewVersionDownloadedEvent>().Subscribe(OnNewVersionDownloaded, ThreadOption.UIThread);

        if (updateUrl.IsSecureUrl())
        {
            Updater.UpdateUrl = updateUrl;
        }
        else if (updateUrl != null)
        {
            logger.For().Error("Invalid updating url: {Url}", updateUrl);
        }

        Updater.Init(ToUpdaterLocale(app.LanguageName));

        // Cancelling the token, from Shutdown or from an earlier manual check, stops the scheduled
        // CheckForUpdates, because OnlyOnRanToCompletion skips the continuation.
        if (AutoCheckForUpdate)
        {
            logger.For().Info("Scheduled a task to check update that will run in {delay} seconds.", AutoCheckDelayMS / 1000);
            autoUpdateCancellation = new CancellationTokenSource();
            Task.Delay(AutoCheckDelayMS, autoUpdateCancellation.Token)
                .ContinueWith(task => CheckForUpdates(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }

    public void Shutdown()
    {
        isRunning = false;
        logger.For().Info("The auto update is about to shutdown...");
        autoUpdateCancellation?.Cancel();
        autoUpdateCancellation?.Dispose();
        autoUpdateCancellation = null;
        Updater.NewVersionDetected.Handler -= NewVersionDetectedHandler;
        Updater.NewVersionNotFound.Handler -= NewVersionNotFoundHandler;
        Updater.UpdateProgress.Handler -= UpdateProgressHandler;
        Updater.DownloadResult.Handler -= DownloadResultHandler;
        Updater?.Abort();
        Updater?.Exit();
        autoUpdateView?.Close();
        autoUpdateView = null;
    }

    /// <summary>
    /// An open window is reused. The Closed handler clears the field, so the next call creates a
    /// new window.
    /// </summary>
    private void ShowAutoUpdateView()
    {
        if (autoUpdateView == null)
        {
            autoUpdateView = new AutoUpdateView
            {
                Owner = app.MainWindow,
            };

            autoUpdateView.Closed += (s, e) => { autoUpdateView = null; };
        }

        if (autoUpdateView != null)
        {
            autoUpdateView.ShowActivated = true;
            autoUpdateView.Show();
        }
    }

    private void OnCheckForUpdates()
    {
        // Does nothing while the window is open. A check starts only if automatic checking is
        // allowed and no new version is known yet.
        if (autoUpdateView == null)
        {
            ShowAutoUpdateView();
            if (AutoCheckForUpdate && NewVersion == null)
            {
                CheckForUpdates();
            }
        }
    }

    /// <summary>
    /// The checks use the NewVersion property, which NewVersionDetectedHandler sets just before
    /// publishing, and not the argument. If NewVersion is null, neither comparison succeeds and
    /// nothing is shown.
    /// </summary>
    private void OnNewVersionAvailable(INewVersionInfo version)
    {
        if (!AutoUpdateMessagePopUp)
        {
            return;
        }

        if (NewVersion?.CompareTo(preference.SkippedVersion) == 0)
        {
            return;
        }

        // The window opens only when the version is strictly newer than the running build and the
        // app's ParametricType is User.
        if (NewVersion?.CompareTo(ProductBuild) > 0 && app.ParametricType == ParametricType.User)
        {
            ShowAutoUpdateView();
        }
    }

    private async void OnNewVersionDownloaded()
    {
        autoUpdateView?.Close();
        // A Primary result installs the update and then calls serverService.Shutdown(true); any
        // other result leaves the download unused.
        var result = await contentDialogService.ShowAsync(new AutoUpdateConfirmView(), app.MainWindow, app.MainWindow, false, true);
        if (result == ContentDialogResult.Primary)
        {
            Install();
            serverService.Shutdown(true);
        }
    }

    private string ToUpdaterLocale(string locale)
    {
        string[] supportedLocales = new string[] { "en-us", "de-de", "es-es", "fr-fr", "ja-jp", "ko-kr" };
        if (supportedLocales.Any(s => s.CompareNoCase(locale) == 0))
        {
            // Supported locales become their first two characters, with the input's case kept. For
            // example, "fr-FR" becomes "fr". The Chinese variants keep the region with an
            // underscore, and every other value falls back to "en".
            return locale.Substring(0, 2);
        }

        if ("zh-cn".CompareNoCase(locale) == 0)
        {
            return "zh_cn";
        }

        if ("zh-tw".CompareNoCase(locale) == 0)
        {
            return "zh_tw";
        }

        return "en";
    }

    private void NewVersionDetectedHandler(ElbelixClientNewVersion version)
    {
        // Copies the updater's data into NewVersionInfo and publishes it. On the UI thread that
        // reaches OnNewVersionAvailable.
        NewVersion = new NewVersionInfo
        {
            ProductName = version.ProductName,
            MarketVersion = version.MarketVersion,
            BuildVersion = version.BuildVersion,
            BuildNumber = version.BuildNumber,
            WhatIsNew = version.WhatIsNew,
            LearnMoreLink = version.LearnMoreLink,
        };
        eventAggregator.GetEvent<NewVersionAvailableEvent>().Publish(NewVersion);
    }

    private void NewVersionNotFoundHandler(bool result)
    {
        eventAggregator.GetEvent<NewVersionNotFoundEvent>().Publish();
    }

    private void UpdateProgressHandler(ElbelixClientUpdateTask progress)
    {
        eventAggregator.GetEvent<AutoUpdateProgressEvent>().Publish(new AutoUpdateProgressEventArgs
        {
            Action = progress.Action.ToAutoUpdateAction(),
            Percent = progress.Progress
        });
    }

    private void DownloadResultHandler(bool result)
    {
        // A successful download publishes NewVersionDownloadedEvent, which OnNewVersionDownloaded
        // turns into the install dialog.
        if (result)
        {
            eventAggregator.GetEvent<NewVersionDownloadedEvent>().Publish();
        }
        else
        {
            eventAggregator.GetEvent<NewVersionDownloadFailedEvent>().Publish();
        }
    }

    /// <summary>
    /// Runs both from the 30 s timer and on demand. Cancelling first means a manual check before
    /// the timer fires stops the timer's second check.
    /// </summary>
    public void CheckForUpdates()
    {
        // Cancel previous auto check task
        autoUpdateCancellation?.Cancel();
        autoUpdateCancellation = null;
        // Stops only when the policy URL is set and fails IsSecureUrl; a null URL gives null, not
        // false, and the check goes on.
        if (groupPolicies.AutoUpdateURL?.IsSecureUrl() == false)
        {
            return;
        }

        if (!isRunning)
        {
            return;
        }

        app.RunOnUIThread(() => { Updater.CheckForUpdates(); }, true);
        eventAggregator.GetEvent<CheckForUpdatesStartEvent>().Publish();
    }

    public void Download()
    {
        Updater?.Download();
    }

    public void Install()
    {
        Updater?.Install();
    }

    public void Abort()
    {
        Updater?.Abort();
    }

    public string GetFormattedVersion()
    {
        return Updater?.GetFormattedVersion();
    }

    /// <summary>
    /// Releases only the pending-check token source, and the disposed flag makes repeat calls do
    /// nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                autoUpdateCancellation?.Dispose();
                autoUpdateCancellation = null;
            }

            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Holds the details of a detected update and orders them against a build string through CompareTo.
/// </summary>
public class NewVersionInfo : INewVersionInfo
{
    public string ProductName { get; set; }
    public string MarketVersion { get; set; }
    public string BuildVersion { get; set; }
    public string BuildNumber { get; set; }
    public string WhatIsNew { get; set; }
    public string LearnMoreLink { get; set; }

    /// <summary>
    /// Returns 1, 0 or -1. A blank argument gives 0 if this instance also has no build data,
    /// otherwise 1, and an instance with no build data compared with a non-blank argument gives -1.
    /// Both sides are split on '-', '.' and space, and a longer list is greater whatever its
    /// values. For example, [8,1,0,1] is greater than [9,0,0]. Equal lengths are compared as longs
    /// from left to right: "8.1.0-12345" against "8.1.0-12346" gives -1. A segment that is not a
    /// number loses: -1 when it is in this instance, 1 when it is in the argument.
    /// </summary>
    public int CompareTo(string another)
    {
        if (string.IsNullOrWhiteSpace(another))
        {
            return string.IsNullOrWhiteSpace(BuildVersion) && string.IsNullOrWhiteSpace(BuildNumber) ? 0 : 1;
        }
        else if (string.IsNullOrWhiteSpace(BuildVersion) && string.IsNullOrWhiteSpace(BuildNumber))
        {
            return -1;
        }

        var delimiter = new char[] { '-', '.', ' ' };
        var currentSegments = $"{BuildVersion}-{BuildNumber}".Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
        var anotherSegments = another.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
        if (currentSegments.Length > anotherSegments.Length)
        {
            return 1;
        }
        else if (currentSegments.Length < anotherSegments.Length)
        {
            return -1;
        }

        for (int i = 0; i < currentSegments.Length; i++)
        {
            if (!long.TryParse(currentSegments[i], out long currentValue))
            {
                return -1;
            }

            if (!long.TryParse(anotherSegments[i], out long anotherValue))
            {
                return 1;
            }

            if (currentValue > anotherValue)
            {
                return 1;
            }
            else if (currentValue < anotherValue)
            {
                return -1;
            }
        }

        return 0;
    }
}

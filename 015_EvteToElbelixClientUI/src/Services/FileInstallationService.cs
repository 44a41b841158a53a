/*
 * Tracks the installation file list of one server and decides when to show the install window for
 * it. Start binds a server and its preference and subscribes to the all-ready event on the UI
 * thread. Each event loads the file list once and opens the window if policy or the stored delay
 * time allows and some file is not up to date. The first event after a minimized launch is
 * skipped. ShowDialog refreshes the list and opens the window on demand, while InstallFiles and
 * DelayInstall write the delay time into the server preference. Stop disposes subscriptions,
 * closes the window and clears the server state so Start can bind again.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views;
using System;
using Microsoft.Extensions.Logging;
using Prism.Common;
using Prism.Events;
using Prism.Services.Dialogs;

namespace EvteTo.Elbelix.Client.UI.Services
{
    public class FileInstallationService : IFileInstallationService
    {
        private readonly IApplication app;
        private readonly IContentDialogService contentDialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IGroupPolicies groupPolicies;
        private readonly ILogger logger;
        /// <summary>
        /// Kept so Stop can dispose them; the subscription holds a strong reference and lasts until
        /// its token is disposed.
        /// </summary>
        private List<SubscriptionToken> subscriptionTokens = new();

        private IServerPreference preference;

        private IServer server;

        private FileInstallationView installationView;

        /// <summary>
        /// Null means not loaded yet, which InitFiles relies on to fetch only once.
        /// </summary>
        private IList<IInstallationFileInfo> files;

        /// <summary>
        /// User launch minimized.
        /// Only auto check.
        /// </summary>
        private bool launchMinimized;

        public FileInstallationService(IApplication app, IContentDialogService contentDialogService, IEventAggregator eventAggregator, IGroupPolicies groupPolicies)
        {
            this.app = app;
            this.contentDialogService = contentDialogService;
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
            logger = app.GetLogger<FileInstallationService>();
        }

        /// <summary>
        /// If user has delayed installation of plugins from prev time, wait until the time has passed
        /// </summary>
        private bool IsDelayingFileInstallation() => System.DateTime.UtcNow < preference.PluginUpdateDelayToTime;

        /// <summary>
        /// False both for a null list and an empty one.
        /// </summary>
        public bool PluginsAvailable => files?.Any() == true;

        public bool AreFilesUpToDate
        {
            // A null or empty list counts as up to date, so nothing pops up before files are
            // loaded.
            get { return files == null || !files.Any(info => !info.UpToDate); }
        }

        public IList<IInstallationFileInfo> Files => files;

        /// <summary>
        /// Only check once for each server
        /// </summary>
        public void InitFiles()
        {
            // A null result from the server leaves the field null, so the next call tries again.
            if (files is null)
            {
                files = server?.GetInstallationFileInfo();
            }
        }

        public void UpdateFiles()
        {
            // Always refetches and overwrites, even with null when no server is bound.
            files = server?.GetInstallationFileInfo();
        }

        /// <summary>
        /// Whether we should popup Install Plugin Dialog
        /// </summary>
        private bool CanAutoPopupInstallDialog()
        {
            // A set policy takes precedence and the stored delay time is ignored; with the policy
            // true, the dialog pops up even inside a delay window.
            if (groupPolicies.AllowPluginUpdate.HasValue)
            {
                // If GPO AllowPluginUpdate is set explicitly disable, no auto check no matter what, it is an administrative setting
                // Otherwise enabled
                return ((bool)groupPolicies.AllowPluginUpdate) && !AreFilesUpToDate;
            }

            // No additional GPO AllowPluginUpdate, follow PluginUpdateDelayToTime
            return !IsDelayingFileInstallation() && !AreFilesUpToDate;
        }

        /// <summary>
        /// Show FileInstallationView. Call this method manually with showUpToData true to always show view. 
        /// </summary>
        /// <param name="showUpToDate">Whether show up-to-date information in view.</param>
        private void ShowInstallDialog(bool showUpToDate)
        {
            // At most one window exists; a second request reuses the open one.
            if (installationView == null)
            {
                installationView = new FileInstallationView
                {
                    Owner = app.MainWindow,
                };

                var parameters = new DialogParameters
                {
                    { "ShowUpToDate", showUpToDate },
                };
                // Parameters reach the view model only on creation, so showUpToDate is ignored
                // when the window is already open.
                MvvmHelpers.ViewAndViewModelAction<IDialogAware>(installationView.DataContext, d => d.OnDialogOpened(parameters));

                // Clearing the field on close lets the next call create a fresh window.
                installationView.Closed += (s, e) => installationView = null;
                installationView.Show();
            }
            else
            {
                // Brings the existing window back to the front instead of opening a second one.
                if (installationView.WindowState == WindowState.Minimized)
                {
                    installationView.RestoreWindow();
                }

                installationView.Activate();
            }
        }

        public void ShowDialog()
        {
            if (server == null)
            {
                // Should not happen
                return;
            }

            // Refreshes first so a manual request shows the current state, including files that
            // are up to date.
            UpdateFiles();
            ShowInstallDialog(true);
        }

        private void OnInstallAllInfoReady(FileInstallInfoAllReadyEventArgs args)
        {
            // Only the first event fetches files; later events reuse the list until UpdateFiles or
            // Stop.
            InitFiles();

            // Do not pop up plugin dialog during splash screen closing
            // which may lead to plugin dialog locked behind the main window
            if (app.IsLaunchMinimized && !launchMinimized)
            {
                // Marks the first event so later ones can pop up; the flag is never reset, not
                // even by Stop.
                launchMinimized = true;
                return;
            }

            if (!CanAutoPopupInstallDialog())
            {
                return;
            }

            ShowInstallDialog(false);
        }

        public void DelayInstall(DelayToMethod delayTo)
        {
            if (preference == null)
            {
                return;
            }

            if (delayTo == DelayToMethod.NoDelay)
            {
                // Setting the time to now ends any delay at once, so IsDelayingFileInstallation
                // returns false.
                preference.PluginUpdateDelayToTime = System.DateTime.UtcNow;
                return;
            }

            // Only NextWeek stores a new time; other values leave the preference unchanged.
            DateTime delayToNext = System.DateTime.UtcNow;

            if (delayTo == DelayToMethod.NextWeek)
            {
                try
                {
                    // Called at 10:00 UTC, auto popups resume at 10:00 UTC seven days later.
                    delayToNext = System.DateTime.UtcNow.AddDays(7);
                }
                catch (Exception e)
                {
                    // On failure delayToNext stays at now, so storing it acts like no delay.
                    logger.LogError(e, "Set delay configuration error.");
                }

                preference.PluginUpdateDelayToTime = delayToNext;
            }
        }

        public bool InstallFiles(IList<string> installationIds)
        {
            if (server == null)
            {
                // Should not happen
                return false;
            }

            // An empty list returns false and leaves the preference untouched.
            if (installationIds.Count == 0)
            {
                return false;
            }

            // Clears any earlier delay before installing, even if the start call then returns
            // false.
            preference.PluginUpdateDelayToTime = DateTime.UnixEpoch;
            return server.StartFileInstallation(installationIds);
        }

        public void Start(IServer server)
        {
            // The first server that is not null stays bound until Stop.
            if (this.server is not null)
            {
                // Already started, ignore
                return;
            }
            // start arg may be null due to launch failure
            if (server is not null)
            {
                // The handler runs on the UI thread because it creates and shows windows.
                subscriptionTokens.Add(eventAggregator.GetEvent<FileInstallInfoAllReadyEvent>()
                    .Subscribe(OnInstallAllInfoReady, ThreadOption.UIThread, true));

                this.server = server;
                preference = server.ServerPreference;
            }
        }

        public void Stop()
        {
            // Clearing after disposal keeps a later Stop from disposing the same tokens again.
            subscriptionTokens.ForEach(token => token?.Dispose());
            subscriptionTokens.Clear();

            if (installationView is not null)
            {
                installationView.Close();
                installationView = null;
            }
            // Clearing files makes InitFiles fetch fresh data for the next server.
            files = null;
            preference = null;
            server = null;
        }
    }
}

/*
 * Drives the update dialog by turning events from the update service into one AutoUpdateState
 * value, from which most bound properties are computed: the message, the check box enablement and
 * the version panel. Commands start a check, a download, a skip or a cancel. The state changes
 * that follow arrive later through events that are delivered on the UI thread. User choices are
 * written to preferences, while the auto-check and pop-up values are read back from the update
 * service. Closing the attached window disposes every subscription and aborts the service, so the
 * instance stops reacting once its window is gone.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Properties;
using System.Security.Cryptography;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    class AutoUpdateViewModel : BindableBase
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IAutoUpdateService autoUpdateService;

        private bool disableManualCheckForUpdate = false;
        private double autoUpdateProgress;
        private string newVersionTitle;
        private string newVersionReleaseNotes;
        private string learnMoreLink;
        private IPreference preference;
        private IGroupPolicies groupPolicies;
        private IClientService clientService;
        private DelegateCommand checkForUpdateCommand;
        private DelegateCommand cancelUpdatingCommand;
        private DelegateCommand skipUpdateCommand;
        private DelegateCommand updatesDownloadInstallCommand;
        /// <summary>
        /// Created lazily by AutoUpdateView and attached to the dialog window, so that commands can
        /// close it.
        /// </summary>
        private AttachableBehavior<Window> autoUpdateView;
        private AutoUpdateState autoUpdateState;

        public AutoUpdateState AutoUpdateState
        {
            get => autoUpdateState;
            // Assigned directly instead of through SetProperty, so each assignment, even of the
            // same value, re-raises every property derived from the state. Add a name here when a
            // new property reads AutoUpdateState.
            set 
            { 
                autoUpdateState = value;
                RaisePropertyChanged("ShowVersionInfo");
                RaisePropertyChanged("IsCheckingUpdate");
                RaisePropertyChanged("AutoUpdateMessage");
                RaisePropertyChanged("AutoUpdateCheckBoxEnable");
                RaisePropertyChanged("AutoUpdateMessagePopUpCheckBoxEnable");
            }
        }

        /// <summary>
        /// Set to true while a check or download runs. Reset to false when a check finds nothing or
        /// a download fails.
        /// </summary>
        public bool DisableManualCheckForUpdate
        {
            get => disableManualCheckForUpdate;
            set => SetProperty(ref disableManualCheckForUpdate, value);
        }

        public bool IsCheckingUpdate
        {
            get => AutoUpdateState == AutoUpdateState.CheckingUpdate;
        }

        public bool AutoCheckForUpdate
        {
            get => autoUpdateService.AutoCheckForUpdate;
            // The setter stores the preference, while the getter reads the service. Turning the
            // option on either starts a check, when no new version is known yet, or goes straight
            // to WaitForDownload to show the version already found. Turning it off changes no
            // state.
            set
            {
                preference.AutoCheckForUpdate = value;
                RaisePropertyChanged("AutoCheckForUpdate");
                // Raised here because the pop-up check box is enabled only while auto-check is on.
                RaisePropertyChanged("AutoUpdateMessagePopUpCheckBoxEnable");
                if (value)
                {
                    if (autoUpdateService.NewVersion == null)
                    {
                        CheckForUpdateCommand.Execute();
                    }
                    else
                    {
                        AutoUpdateState = AutoUpdateState.WaitForDownload;
                    }
                }
            }
        }

        public string AutoUpdateMessage
        {
            get
            {
                switch (AutoUpdateState)
                {
                    case AutoUpdateState.None:
                        return Resources.CheckForUpdateTip_Text;
                    case AutoUpdateState.UrlUnsecure:
                        return Resources.AutoUpdateUrlUnsecure_Text;
                    case AutoUpdateState.CheckingUpdate:
                        return Resources.Connecting_Text;
                    case AutoUpdateState.WaitForDownload:
                        return Resources.AutoUpdateNewVersionFound_Text;
                    case AutoUpdateState.NoNewVersion:
                        // ProductBuild is reshaped for display. For example, "1.2 (345)" becomes
                        // "1.2 - 345", giving "<MarketVersion> - 1.2 - 345".
                        return string.Format(Resources.AutoUpdateNoVersion_Text, $"{clientService.MarketVersion} - {clientService.ProductBuild.Replace("(", "- ").Replace(")", "")}");
                    case AutoUpdateState.Downloading:
                        // The progress messages embed the latest percent. OnAutoUpdateProgress
                        // re-raises AutoUpdateMessage after each report so that the text follows.
                        return string.Format(Resources.AutoUpdateDownloading_Text, autoUpdateService.NewVersion?.ProductName, autoUpdateProgress);
                    case AutoUpdateState.Verifying:
                        return string.Format(Resources.AutoUpdateVerifying_Text, autoUpdateService.NewVersion?.ProductName, autoUpdateProgress);
                    case AutoUpdateState.Extracting:
                        return string.Format(Resources.AutoUpdateExtracting_Text, autoUpdateService.NewVersion?.ProductName, autoUpdateProgress);
                    case AutoUpdateState.WaitForInstall:
                        return string.Format(Resources.AutoUpdateDownloadSuccess_Text, autoUpdateService.NewVersion?.ProductName);
                    case AutoUpdateState.DownloadFailed:
                        return string.Format(Resources.AutoUpdateDownloadFailed_Text, autoUpdateService.NewVersion?.ProductName);
                    default:
                        // Any state not listed here shows an empty message.
                        return "";
                }
            }
        }

        private bool IsUpgrading
        {
            // Relies on enum order: every state at or after Downloading counts as upgrading,
            // except DownloadFailed, which lets the user act again.
            get => AutoUpdateState >= AutoUpdateState.Downloading && AutoUpdateState != AutoUpdateState.DownloadFailed;
        }

        private bool IsBusy
        {
            get => IsCheckingUpdate || IsUpgrading;
        }

        public bool AutoUpdateCheckBoxEnable
        {
            // A non-null policy value means group policy fixes the setting, so the check box is
            // disabled. It is also disabled while a check or an upgrade is running.
            get => groupPolicies?.AutoCheckForUpdate == null && !IsBusy;
        }

        public bool AutoUpdateMessagePopUpCheckBoxEnable
        {
            // Same rule as the auto-check box, and it additionally requires auto-check to be on.
            get => groupPolicies?.AutoUpdateMessagePopUp == null && AutoCheckForUpdate && !IsBusy;
        }

        public bool AutoUpdateAllowSkip
        {
            // Skipping is allowed unless the policy is explicitly false. A missing policies object
            // and an unset policy both give true.
            get => groupPolicies?.AutoUpdateAllowSkip != false;
        }

        public bool AutoUpdateMessagePopUp
        {
            get => autoUpdateService.AutoUpdateMessagePopUp;
            set
            {
                preference.AutoUpdateMessagePopUp = value;
                RaisePropertyChanged("AutoUpdateMessagePopUp");
            }
        }

        public string NewVersionTitle
        {
            get => newVersionTitle;
            set => SetProperty(ref newVersionTitle, value);
        }

        public string NewVersionReleaseNotes
        {
            get => newVersionReleaseNotes;
            set => SetProperty(ref newVersionReleaseNotes, value);
        }

        public string LearnMoreLink
        {
            get => learnMoreLink;
            set => SetProperty(ref learnMoreLink, value);
        }

        public double AutoUpdateProgress
        {
            get => autoUpdateProgress;
            // SetProperty notifies only this property, so the message text is refreshed
            // separately.
            set => SetProperty(ref autoUpdateProgress, value);
        }

        /// <summary>
        /// Built on first access and attached to the dialog window. The handlers it installs tie
        /// the view model's lifetime to that window.
        /// </summary>
        public IAttachableBehavior AutoUpdateView => autoUpdateView ?? (autoUpdateView = new AttachableBehavior<Window>()
        {
            AttachAction = w =>
            {
                w.Closing += (s, e) =>
                {
                    // Disposing the tokens unsubscribes from the aggregator, so later update
                    // events no longer reach this instance. The list is then cleared so that a
                    // second close has nothing left to dispose.
                    registeredEventTokens.ForEach(token => token.Dispose());
                    registeredEventTokens.Clear();
                    autoUpdateService.Abort();
                };
                w.IsVisibleChanged += (s, e) => 
                { 
                    // Checked each time the window becomes visible. If policy sets an update URL
                    // that is not secure, the dialog switches to UrlUnsecure. A missing URL leaves
                    // the state unchanged.
                    if (w.IsVisible && groupPolicies.AutoUpdateURL?.IsSecureUrl() == false)
                    {
                        AutoUpdateState = AutoUpdateState.UrlUnsecure;
                    }
                };
            }
        });

        /// <summary>
        /// Only asks the service to check. The state moves to CheckingUpdate when
        /// CheckForUpdatesStartEvent arrives, and later to WaitForDownload or NoNewVersion.
        /// </summary>
        public DelegateCommand CheckForUpdateCommand => checkForUpdateCommand ?? (checkForUpdateCommand = new DelegateCommand(() =>
           {

               autoUpdateService.CheckForUpdates();
           }));

        public DelegateCommand CancelUpdatingCommand => cancelUpdatingCommand ?? (cancelUpdatingCommand = new DelegateCommand(() =>
        {
            // Closing the window runs the Closing handler above, which aborts the service.
            AutoUpdateView.GetAssociatedObject<Window>().Close();
        }));

        public DelegateCommand SkipUpdateCommand => skipUpdateCommand ?? (skipUpdateCommand = new DelegateCommand(() =>
        {
            // The skipped version is stored in preferences and announced through
            // NewVersionSkipEvent before the window closes.
            string formattedVersion = autoUpdateService.GetFormattedVersion();

            preference.SkippedVersion = formattedVersion;
            eventAggregator.GetEvent<NewVersionSkipEvent>().Publish();
            AutoUpdateView.GetAssociatedObject<Window>().Close();
        }));

        public DelegateCommand DownloadInstallCommand => updatesDownloadInstallCommand ?? (updatesDownloadInstallCommand = new DelegateCommand(() =>
        {
            // Set to Downloading before the service reports any progress, so the UI shows it at
            // once. Progress, failure and completion events take over from there.
            AutoUpdateState = AutoUpdateState.Downloading;
            DisableManualCheckForUpdate = true;
            autoUpdateService.Download();
        }));

        public bool ShowVersionInfo => AutoUpdateState == AutoUpdateState.WaitForDownload;

        /// <summary>
        /// Holds the tokens of every subscription made in the constructor; they are disposed when
        /// the window closes.
        /// </summary>
        private List<SubscriptionToken> registeredEventTokens = new List<SubscriptionToken>();

        public AutoUpdateViewModel(IGroupPolicies groupPolicies, IPreference preference, IEventAggregator eventAggregator, IAutoUpdateService autoUpdateService, IClientService clientService)
        {
            this.groupPolicies = groupPolicies;
            this.preference = preference;
            this.eventAggregator = eventAggregator;
            this.autoUpdateService = autoUpdateService;
            this.clientService = clientService;


            // UIThread delivery lets the handlers update bound properties even when the service
            // publishes from another thread.
            registeredEventTokens.Add(this.eventAggregator.GetEvent<NewVersionAvailableEvent>().Subscribe(OnNewVersionAvailable, ThreadOption.UIThread));
            registeredEventTokens.Add(this.eventAggregator.GetEvent<AutoUpdateProgressEvent>().Subscribe(OnAutoUpdateProgress, ThreadOption.UIThread));

            registeredEventTokens.Add(this.eventAggregator.GetEvent<NewVersionDownloadFailedEvent>()
                .Subscribe(() =>
                {
                    AutoUpdateState = AutoUpdateState.DownloadFailed;
                    DisableManualCheckForUpdate = false;
                }, ThreadOption.UIThread));

            registeredEventTokens.Add(this.eventAggregator.GetEvent<NewVersionDownloadedEvent>()
                .Subscribe(() =>
                {
                    AutoUpdateState = AutoUpdateState.WaitForInstall;
                }, ThreadOption.UIThread));

            registeredEventTokens.Add(this.eventAggregator.GetEvent<NewVersionNotFoundEvent>()
                .Subscribe(() =>
                {
                    AutoUpdateState = AutoUpdateState.NoNewVersion;
                    DisableManualCheckForUpdate = false;
                }, ThreadOption.UIThread));

            registeredEventTokens.Add(this.eventAggregator.GetEvent<CheckForUpdatesStartEvent>()
                .Subscribe(CheckForUpdatesStart, ThreadOption.UIThread));

            // A version found before this instance existed is replayed, so the dialog opens
            // already showing it.
            if (autoUpdateService.NewVersion != null)
            {
                OnNewVersionAvailable(autoUpdateService.NewVersion);
            }
        }

        void CheckForUpdatesStart()
        {
            AutoUpdateState = AutoUpdateState.CheckingUpdate;
            DisableManualCheckForUpdate = true;
            RaisePropertyChanged("AutoUpdateMessage");
        }

        void OnNewVersionAvailable(INewVersionInfo newVersion)
        {
            // For example, product "X", market version "2.0", build "1.5" and number "100" give
            // the title "X - 2.0 - 1.5 - 100".
            NewVersionTitle = $"{newVersion.ProductName} - {newVersion.MarketVersion} - {newVersion.BuildVersion} - {newVersion.BuildNumber}";
            NewVersionReleaseNotes = newVersion.WhatIsNew;
            LearnMoreLink = newVersion.LearnMoreLink;
            AutoUpdateState = AutoUpdateState.WaitForDownload;
            RaisePropertyChanged("IsCheckingUpdate");
            RaisePropertyChanged("AutoUpdateMessage");
        }

        private void OnAutoUpdateProgress(AutoUpdateProgressEventArgs progress)
        {
            // The state is reassigned only when the action changes, so repeated reports do not
            // re-raise every derived property. Actions other than these three keep the current
            // state.
            if (progress.Action == AutoUpdateAction.Downloading && AutoUpdateState != AutoUpdateState.Downloading)
            {
                AutoUpdateState = AutoUpdateState.Downloading;
            }
            else if (progress.Action == AutoUpdateAction.Verifying && AutoUpdateState != AutoUpdateState.Verifying)
            {
                AutoUpdateState = AutoUpdateState.Verifying;
            }
            else if (progress.Action == AutoUpdateAction.Extracting && AutoUpdateState != AutoUpdateState.Extracting)
            {
                AutoUpdateState = AutoUpdateState.Extracting;
            }

            // The percent is updated on every report. AutoUpdateMessage is raised because its text
            // embeds the percent.
            AutoUpdateProgress = progress.Percent;
            RaisePropertyChanged("AutoUpdateMessage");
        }
    }
}

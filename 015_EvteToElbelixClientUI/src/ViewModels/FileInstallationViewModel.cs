/*
 * Drives a dialog that installs pending files. On open it reads the service's file list, either
 * sorting up-to-date entries first or dropping them, and builds one bindable row per file. Install
 * sends the ids of rows that are not up to date to the service and marks those rows as installing.
 * Per-file done events then update the matching rows by id, and the all-done event recomputes the
 * summary flags, ends the installing state and shows a help dialog if anything is still out of
 * date. Event subscriptions are taken when the dialog opens and disposed when the attached window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Extensions.Logging;
using ModernWpf.Controls;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;
using EvteTo.Elbelix.Client.UI.Views;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class FileInstallationViewModel : BindableBase, IDialogAware
    {

        /// <summary>
        /// One row of the dialog's list, filled from a file info when the list is built and updated
        /// again from each install result.
        /// </summary>
        public class FileInstallationListViewItem : BindableBase
        {
            public string InstalledVersion
            {
                get => installedVersion;
                set => SetProperty(ref installedVersion, value);
            }

            public string Version
            {
                get => version;
                set => SetProperty(ref version, value);
            }

            public bool UpToDate
            {
                get => upToDate;
                set => SetProperty(ref upToDate, value);
            }

            /// <summary>
            /// This is a plain auto-property, so setting it raises no change notification; it is
            /// only set while the row is being built.
            /// </summary>
            public InstallFileFlag InstallFlag
            {
                get;
                set;
            }

            public string Id
            {
                get => id;
                set => SetProperty(ref id, value);
            }

            public string Name
            {
                get => name;
                set => SetProperty(ref name, value);
            }

            public string InstallStatus
            {
                get => installStatus;
                set => SetProperty(ref installStatus, value);
            }

            private string installStatus;
            private string id;
            private string name;
            private bool upToDate;
            private string version;
            private string installedVersion;

            /// <summary>
            /// Applies an install result. Only the status, the up-to-date flag and the installed
            /// version change; name, id, version and flag keep their original values. A result can
            /// only read as up to date or failed, never as available.
            /// </summary>
            public void UpdateInstallationInfo(IInstallationInfo info)
            {
                UpToDate = info.UpToDate;

                if (UpToDate)
                {
                    InstallStatus = Resources.UpToDate_Text;
                }
                else
                {
                    InstallStatus = Resources.InstallFailed_Text;
                }

                InstalledVersion = info.InstalledVersion;
            }

            /// <summary>
            /// The status is picked in order. A file that is up to date reads "up to date". A file
            /// with a null or empty installed version reads "available", since nothing is installed
            /// yet. Any other file, for example installed "1.0" and not up to date, reads "update
            /// available".
            /// </summary>
            public void UpdateInstallationFileInfo(IInstallationFileInfo info)
            {
                UpToDate = info.UpToDate;

                if (UpToDate)
                {
                    InstallStatus = Resources.UpToDate_Text;
                }
                else if (string.IsNullOrEmpty(info.InstalledVersion))
                {
                    InstallStatus = Resources.PluginAvailable_Text;
                }
                else
                {
                    InstallStatus = Resources.PluginUpdateAvailable_Text;
                }

                Name = info.Name;
                Id = info.Id;
                Version = info.Version;
                InstalledVersion = info.InstalledVersion;
                InstallFlag = info.InstallFlag;
            }

            /// <summary>
            /// This changes only the status text. UpToDate stays false until a done event reports
            /// the result.
            /// </summary>
            public void StartToInstall()
            {
                InstallStatus = Resources.Installing_Text;
            }
        }


        public string Title => Resources.PluginUpdateDialog_Title;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Prism checks this before closing, so the dialog stays open while an install is running.
        /// </summary>
        public bool CanCloseDialog() => !IsInstalling;


        public void OnDialogOpened(IDialogParameters parameters)
        {
            Initialize(parameters.GetValue<bool>("ShowUpToDate"));
        }

        public IAttachableBehavior AttachedView
        {
            // Created on first read. The attach action hooks the window's Closed event so
            // subscriptions are released however the window closes. CloseDialogCommand,
            // DelayInstall and IsInstalling reach the window through this, so the view must have
            // attached it first.
            get => attachedView ??= new AttachableBehavior<Window>
            {
                AttachAction = w => w.Closed += (s, e) => OnDialogClosed()
            };
        }

        public DelegateCommand InstallCommand => installCommand ??= new DelegateCommand(InstallFiles);

        public DelegateCommand CloseDialogCommand => closeDialogCommand ??= new DelegateCommand(() =>
        {
            attachedView.GetAssociatedObject<Window>().Close();
        });

        public DelegateCommand<DelayToMethod?> DelayInstallCommand => delayInstallCommand ??= new DelegateCommand<DelayToMethod?>(DelayInstall);

        public bool AllFileUpToDate
        {
            get => allFileUpToDate;
            private set
            {
                // The delay button is shown exactly when some file still needs installing.
                IsDelayToButtonVisible = !value;
                SetProperty(ref allFileUpToDate, value);
            }
        }

        public bool IsDelayToButtonVisible
        {
            get => isDelayToButtonVisible;
            private set => SetProperty(ref isDelayToButtonVisible, value);
        }

        public bool IsTermSessionTipVisible
        {
            get => isTermSessionTipVisible;
            private set => SetProperty(ref isTermSessionTipVisible, value);
        }


        private void DelayInstall(DelayToMethod? delayTo)
        {
            // Null or NoDelay does nothing and leaves the dialog open. Any other choice hands the
            // delay to the service and then closes the window.
            if (delayTo.HasValue && delayTo != DelayToMethod.NoDelay)
            {
                fileInstallationService.DelayInstall(delayTo.Value);
                attachedView.GetAssociatedObject<Window>().Close();
            }
        }

        private void InstallFiles()
        {
            // This query is deferred and runs twice: once to collect ids and once to mark rows.
            // Both runs filter on the current UpToDate values.
            var itemsToInstall = InstallationItems.Where(item => !item.UpToDate);
            // If the service declines the request, no row changes and the dialog does not enter
            // the installing state.
            if (fileInstallationService.InstallFiles(itemsToInstall.Select(item => item.Id).ToList()))
            {
                IsInstalling = true;
                itemsToInstall.ToList().ForEach(item => item.StartToInstall());
            }
        }

        public ObservableCollection<FileInstallationListViewItem> InstallationItems
        {
            // Created on first read, so readers never see null. Initialize's Clear call is what
            // creates it before the event handlers use the field directly.
            get => installationItems ??= new ObservableCollection<FileInstallationListViewItem>();
            private set => SetProperty(ref installationItems, value);
        }

        public bool IsInstalling
        {
            get => isInstalling;
            // The attached window must be a ModernWindow, or the lookup gives null and this throws.
            // CanClose is updated before the change is raised, so the window blocks closing for
            // exactly as long as CanCloseDialog does.
            set
            {
                AttachedView.GetAssociatedObject<ModernWindow>().CanClose = !value;
                SetProperty(ref isInstalling, value);
            }
        }

        public string InstallationDesc
        {
            get => installationDesc;
            private set => SetProperty(ref installationDesc, value);
        }

        public void OnDialogClosed()
        {
            // Disposing a token unsubscribes its handler. Clearing the list makes a second call,
            // from either Prism or the window's Closed event, do nothing.
            subscriptionTokens.ForEach(token => token.Dispose());
            subscriptionTokens.Clear();
        }

        /// <summary>
        /// Fire-and-forget: OnFileInstallAllDone returns without waiting for the help dialog to
        /// close.
        /// </summary>
        private async void ShowInstallationErrorDialog()
        {
            await contentDialogService.ShowAsync(new InstallationErrorHelpView(), AttachedView.GetAssociatedObject<Window>(), this);
        }

        private void UpdateInstallationInfo(IInstallationInfo info)
        {
            // Rows are matched by id. A result for an id with no row, such as a file filtered out
            // as up to date, is ignored.
            var existed = InstallationItems.FirstOrDefault(item => item.Id == info.Id);
            existed?.UpdateInstallationInfo(info);
        }

        private void LoadInstallationFileInfo(IList<IInstallationFileInfo> installationInfos)
        {
            // A new collection is built and assigned in one step, so the bound list is replaced by
            // a single property change rather than many item adds.
            var items = new ObservableCollection<FileInstallationListViewItem>();
            foreach (var info in installationInfos)
            {
                var item = new FileInstallationListViewItem();
                item.UpdateInstallationFileInfo(info);
                items.Add(item);
            }

            // The session tip shows while any session plugin file is still pending.
            IsTermSessionTipVisible = items.Any(item => item.InstallFlag == InstallFileFlag.SessionPluginFile && !item.UpToDate);
            // An empty list counts as all up to date.
            AllFileUpToDate = !items.Any(item => !item.UpToDate);

            if (!AllFileUpToDate)
            {
                InstallationDesc = Resources.PluginUpdateDesc_Text;
            }
            else
            {
                InstallationDesc = Resources.PluginInstallationStatusDesc_Text;
            }

            InstallationItems = items;
        }

        /// <summary>
        /// A comparer that puts up-to-date files first, e.g. [stale, current] becomes [current,
        /// stale]. Ties return 0, and List.Sort is not stable, so the order within each group may
        /// change.
        /// </summary>
        private int CompareFileUpToDate(IInstallationFileInfo srcInfo, IInstallationFileInfo destInfo)
        {
            if (srcInfo.UpToDate && !destInfo.UpToDate)
            {
                return -1;
            }
            else if (!srcInfo.UpToDate && destInfo.UpToDate)
            {
                return 1;
            }
            return 0;
        }

        private void Initialize(bool showUpToDate)
        {
            // If the service reports null, the list stays empty and the summary flags keep their
            // previous values.
            InstallationItems.Clear();
            var files = fileInstallationService.Files;
            if(files != null)
            {
                var filesTmp = files.ToList();
                if (showUpToDate)
                {
                    // With showUpToDate, every file is listed, with the current ones on top;
                    // otherwise only the files that need installing are kept.
                    filesTmp.Sort(CompareFileUpToDate);
                }
                else
                {
                    filesTmp = filesTmp.Where(info => !info.UpToDate).ToList();
                }
                LoadInstallationFileInfo(filesTmp);
            }
            // Each call adds new subscriptions, which OnDialogClosed removes. Handlers run on the
            // UI thread because they set bound properties.
            subscriptionTokens.Add(eventAggregator.GetEvent<FileInstallDoneEvent>().Subscribe(args => OnFileInstallDone(args), ThreadOption.UIThread));
            subscriptionTokens.Add(eventAggregator.GetEvent<FileInstallAllDoneEvent>().Subscribe(args => OnFileInstallAllDone(args), ThreadOption.UIThread));
        }


        private void OnFileInstallAllDone(FileInstallAllDoneEventArgs args)
        {
            // The flags are recomputed from the rows, which the per-file done events have already
            // updated.
            IsTermSessionTipVisible = installationItems.Any(item => item.InstallFlag == InstallFileFlag.SessionPluginFile && !item.UpToDate);
            AllFileUpToDate = !installationItems.Any(item => !item.UpToDate);
            // An all-done event that arrives without an install started from this dialog only
            // refreshes the flags.
            if (IsInstalling)
            {
                IsInstalling = false;
                InstallationDesc = Resources.PluginInstallationStatusDesc_Text;
                // Any row still not up to date after the install means a failure, so the help
                // dialog is shown.
                if (!AllFileUpToDate)
                {
                    ShowInstallationErrorDialog();
                }
            }
        }

        private void OnFileInstallDone(FileInstallDoneEventArgs args)
        {
            logger.For().Info("File {InstallId} installation is done.", args.Info.Id);
            // The row's status becomes up to date or failed, according to the result.
            UpdateInstallationInfo(args.Info);
        }

        private readonly List<SubscriptionToken> subscriptionTokens = new();
        /// <summary>
        /// Only stores the services. Loading and subscribing happen in OnDialogOpened.
        /// </summary>
        public FileInstallationViewModel(IContentDialogService contentDialogService, IEventAggregator eventAggregator, IFileInstallationService fileInstallationService, ILogger logger, IServerService server)
        {
            this.contentDialogService = contentDialogService;
            this.eventAggregator = eventAggregator;
            this.fileInstallationService = fileInstallationService;
            this.logger = logger;
        }

        private readonly IContentDialogService contentDialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IFileInstallationService fileInstallationService;
        private readonly ILogger logger;
        private bool allFileUpToDate;
        private bool isDelayToButtonVisible;
        private bool isInstalling;
        private bool isTermSessionTipVisible;
        private string installationDesc;
        private DelegateCommand closeDialogCommand;
        private DelegateCommand installCommand;
        private DelegateCommand<DelayToMethod?> delayInstallCommand;
        private IAttachableBehavior attachedView;
        private ObservableCollection<FileInstallationListViewItem> installationItems;
    }
}

/*
 * Drives the server list page. The list holds a ServerItem for each server, or a single
 * AddServerItem when there are none, and it is rebuilt whenever ServersChangedEvent arrives while
 * the page is shown. The menu flags combine group policy, the current server's parametric
 * preference and local preferences, and policy wins wherever it is set. The new-version and skip
 * events re-raise the update flags on the UI thread.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    internal class ServersViewModel : BindableBase, INavigationAware
    {
        private readonly IRegionManager regionManager;
        private readonly IEventAggregator eventAggregator;
        private readonly IServerService serverService;
        private readonly IClientService clientService;
        private readonly ILogger logger;
        private IGroupPolicies groupPolicies;

        private DelegateCommand defaultCommand;
        private DelegateCommand addServerCommand;
        private object selectedItem;
        private IPreference preference;
        private IAutoUpdateService autoUpdateService;
        private SubscriptionToken subscriptionToken;

        public bool HasNewVersion
        {
            // True when the offered version differs from the skipped one and is greater than the
            // build string with "(" turned into "-" and ")" removed; for example "1.2(345)"
            // becomes "1.2-345". With no new version the first test passes (null != 0) but the
            // second fails (null > 0 is false), so the result is false.
            get { return autoUpdateService.NewVersion?.CompareTo(preference.SkippedVersion) != 0
                         && autoUpdateService.NewVersion?.CompareTo(clientService.ProductBuild.Replace("(", "-").Replace(")", "")) > 0;
            }
        }

        public bool AutoUpdateVisiable
        {
            // Visible unless policy is explicitly false (null counts as allowed), and hidden while
            // a newer version is pending.
            get => groupPolicies.AutoUpdateAllowed != false && !HasNewVersion;
        }

        public bool AnonymousLoginMenuChecked
        {
            // Precedence runs policy, then the current server's Unattended flag, then the local
            // preference. The setter writes only the local value, so while either higher source is
            // set the checked state does not change; AnonymousLoginMenuEnabled disables the item
            // in that case.
            get => groupPolicies.UnauthenticatedAccessEnabled ?? serverService.Current?.ParametricPreference?.Unattended ?? preference.AnonymousLoginEnabled;
            set
            {
                preference.AnonymousLoginEnabled = value;
                RaisePropertyChanged(nameof(AnonymousLoginMenuChecked));
            }
        }

        public bool AzureActiveDirectoryLoginVisible
        {
            // Shown only when policy does not set it to false and the client reports the
            // capability.
            get => groupPolicies.AzureActiveDirectoryLoginDisplay != false && SDK.ElbelixClient.Current().CanAzureActiveDirectoryLogin();
        }

        public bool AzureActiveDirectoryLoginChecked
        {
            // A value in the current server's parametric preference overrides the local one.
            get => serverService.Current?.ParametricPreference?.AzureActiveDirectoryLogin ?? preference.AzureActiveDirectoryLogin;
            set
            {
                preference.AzureActiveDirectoryLogin = value;
                RaisePropertyChanged(nameof(AzureActiveDirectoryLoginChecked));
            }
        }

        public bool AnonymousLoginMenuEnabled
        {
            // Enabled only when neither policy nor the current server fixes the value.
            get => groupPolicies.UnauthenticatedAccessEnabled is null && serverService.Current?.ParametricPreference?.Unattended is null;
        }

        public bool LoginAsCurrentUserVisible
        {
            get => groupPolicies.LogInAsCurrentUserDisplay != false && SDK.ElbelixClient.Current().CanLoginAsCurrentUser();
        }

        public bool LoginAsCurrentUserChecked
        {
            get => serverService.Current?.ParametricPreference?.LoginAsCurrentUser ?? preference.LoginAsCurrentUser;
            set
            {
                preference.LoginAsCurrentUser = value;
                RaisePropertyChanged(nameof(LoginAsCurrentUserChecked));
            }
        }

        public bool HideClientAfterLaunchSessionEnabled
        {
            // A value set by policy locks the item; the checked state below then shows the policy
            // value.
            get => groupPolicies.HideClientAfterLaunchSession is null;
        }

        public bool HideClientAfterLaunchSessionChecked
        {
            get => groupPolicies.HideClientAfterLaunchSession ?? preference.HideClientAfterLaunchSession;
            set
            {
                preference.HideClientAfterLaunchSession = value;
                RaisePropertyChanged(nameof(HideClientAfterLaunchSessionChecked));
            }
        }

        public IApplicationCommands AppCommands { get; private set; }

        public ObservableCollection<object> ServerItems { get; private set; }

        public object SelectedItem
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value); }
        }

        public DelegateCommand DefaultCommand
        {
            get
            {
                return defaultCommand ??= new DelegateCommand(() =>
                {
                    // Default action: connect the selected server, or start adding one when the
                    // placeholder is selected.
                    if (selectedItem is ServerItem serverItem)
                    {
                        serverItem.ConnectCommand.Execute();
                    }
                    else if (selectedItem is AddServerItem)
                    {
                        AddServerCommand.Execute();
                    }
                });
            }
        }

        public DelegateCommand AddServerCommand
        {
            get
            {
                return addServerCommand ??= new DelegateCommand(() =>
                {
                    // Only publishes the event; adding itself is handled by whatever subscribes to
                    // it.
                    eventAggregator.GetEvent<NewServerAddingEvent>().Publish();
                });
            }
        }

        public ServersViewModel(ILogger logger,
                                IRegionManager regionManager,
                                IEventAggregator eventAggregator,
                                IServerService serverService,
                                IApplicationCommands applicationCommands,
                                IPreference preference,
                                IGroupPolicies groupPolicies,
                                IAutoUpdateService autoUpdateService,
                                IClientService clientService)
        {
            this.eventAggregator = eventAggregator;
            this.regionManager = regionManager;
            this.serverService = serverService;
            this.logger = logger;
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.autoUpdateService = autoUpdateService;
            this.clientService = clientService;

            AppCommands = applicationCommands;
            ServerItems = new ObservableCollection<object>();

            // These subscriptions last for the life of the view model, unlike the
            // ServersChangedEvent subscription made on navigation.
            this.eventAggregator.GetEvent<NewVersionAvailableEvent>().Subscribe((version) =>
            {
                RaisePropertyChanged(nameof(HasNewVersion));
                RaisePropertyChanged(nameof(AutoUpdateVisiable));
            },
            threadOption: ThreadOption.UIThread);

            this.eventAggregator.GetEvent<NewVersionSkipEvent>().Subscribe(() =>
            {
                RaisePropertyChanged(nameof(HasNewVersion));
                RaisePropertyChanged(nameof(AutoUpdateVisiable));
            },
            threadOption: ThreadOption.UIThread);
        }

        #region INavigationAware

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Disposing the token made in OnNavigatedTo stops refreshes while the page is not
            // shown.
            subscriptionToken.Dispose();
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // A new subscription is made on every arrival and released on departure.
            subscriptionToken = eventAggregator.GetEvent<ServersChangedEvent>().Subscribe(RefreshServerList, ThreadOption.UIThread);
            RefreshServerList();
        }

        #endregion

        private void RefreshServerList()
        {
            // The list is rebuilt wholesale, with new ServerItem instances on each refresh.
            ServerItems.Clear();

            foreach (var server in serverService.GetAll())
            {
                ServerItems.Add(new ServerItem(server, serverService, preference));
            }

            // Placeholder entry, so the list is never empty and index 0 below always exists.
            if (!ServerItems.Any())
            {
                ServerItems.Add(new AddServerItem());
            }

            // ServerItem does not override Equals, so a ServerItem selected before a refresh is
            // not found in the rebuilt list, and the selection moves to the first entry; a null
            // selection moves there too.
            if (!ServerItems.Contains(SelectedItem))
            {
                SelectedItem = ServerItems[0];
            }
        }
    }
}

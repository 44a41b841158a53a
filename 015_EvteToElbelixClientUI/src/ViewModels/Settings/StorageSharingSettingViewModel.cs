/*
 * Hosts the storage sharing page as a region owned by its own scoped region manager. When the page
 * loads, the drive sharing view and the storage drive redirection view are navigated into that
 * region, each unless group policy disables it. It then activates the view at the remembered tab
 * index, falling back to the first view. On leaving the page it deactivates every active view. The
 * tab header is hidden when policy disables either view.
 */
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class StorageSharingSettingViewModel : ServerSettingViewModelBase
    {
        public string RegionName { get; } = "StorageSharingSettings";

        public IRegionManager ScopedRegionManager
        {
            get => scopedRegionManager;
            private set => SetProperty(ref scopedRegionManager, value);
        }

        /// <summary>
        /// Resolved from the scoped manager, not a shared one, so the child views live only in this
        /// page's region.
        /// </summary>
        private IRegion Region => ScopedRegionManager.Regions[RegionName];

        public ICommand LoadedCommand => loadedCommand ??= new DelegateCommand(OnLoaded);

        public bool IsTabHeaderHidden => (groupPolicies.DisableSharing ?? false) || (groupPolicies.DisableSDR ?? false);

        /// <summary>
        /// Runs from LoadedCommand. Each load navigates the enabled views into the region, passing
        /// the current Server as a parameter.
        /// </summary>
        private void OnLoaded()
        {
            // The index is read before any navigation, so the restored tab is the one selected
            // before this load.
            var currentSelected = selectedTabIndex;

            var parameters = new NavigationParameters { { "Server", Server } };
            foreach (var (viewName, doNotDisplayView) in new (string viewName, bool? doNotDisplayView)[]
                     {
                         ("DriveSharingSettingView", groupPolicies.DisableSharing),
                         ("StorageDriveRedirectionSettingView", groupPolicies.DisableSDR)
                     })
            {
                // A null policy value counts as allowed, so only an explicit true skips the view.
                if (doNotDisplayView is not true)
                {
                    // Navigate to the view.
                    ScopedRegionManager.RequestNavigate(RegionName, viewName, parameters);
                }
            }

            // Raised here because the header's visibility depends on the same policies that were
            // just applied.
            RaisePropertyChanged(nameof(IsTabHeaderHidden));

            // Ensure the selected index is within a proper range.
            if (currentSelected >= Region.Views.Count() || currentSelected < 0)
            {
                // Example: index 1 with DisableSDR true leaves the region with one view; since 1
                // >= 1, the first view is activated instead.
                currentSelected = 0;
            }

            // Nothing is activated if policy hid both views, since the region is then empty.
            if (Region.Views.Any())
            {
                // Activation is by position in the region's Views, which follows navigation order.
                Region.Activate(Region.Views.ElementAt(currentSelected));
            }
        }

        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set => SetProperty(ref selectedTabIndex, value);
        }

        private readonly IGroupPolicies groupPolicies;
        private IRegionManager scopedRegionManager;
        private int selectedTabIndex;
        private DelegateCommand loadedCommand;

        public StorageSharingSettingViewModel(IGroupPolicies groupPolicies, IRegionManager regionManager)
        {
            this.groupPolicies = groupPolicies;
            // A child region manager keeps this page's region name apart from regions registered
            // elsewhere.
            ScopedRegionManager = regionManager.CreateRegionManager();
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            // For each view, call its OnDeactivated() if Deactivate() was ever called explicitly.
            foreach (var view in Region.ActiveViews.ToList())
            {
                // ToList takes a snapshot, since deactivating changes ActiveViews during the loop.
                Region.Deactivate(view);
            }
        }
    }
}

/*
 * Settings page view model listing three setting categories. Each category has a title, an icon
 * geometry looked up by resource key, and the name of the view to show for it. Navigating to the
 * page reloads preferences and selects the first category. Navigating away saves preferences, so
 * changes made while the page is shown are written when it is left.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.Properties;
using IRegionManager = Prism.Regions.IRegionManager;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class ClientSettingsViewModel : SettingsViewModelBase, INavigationAware
    {
        private readonly IApplicationResources applicationResources;
        private readonly IPreference preference;

        private IRegionNavigationJournal journal;
        private DelegateCommand goBackCommand;

        public override string RegionName => "ClientSettings";

        protected override ObservableCollection<SettingItem> CreateSettingItems()
        {
            return new ObservableCollection<SettingItem>()
            {
                new SettingItem(SettingType.DataSharing)
                {
                    Title = Resources.DataSharing_Text,
                    Image = applicationResources.Lookup<Geometry>("ShareIcon/2px"),
                    View = "DataSharingView"
                },
                new SettingItem(SettingType.Security)
                {
                    Title = Resources.Security_Text,
                    Image = applicationResources.Lookup<Geometry>("LockIcon/2px"),
                    View = "SSLSettingView"
                },
                new SettingItem(SettingType.Blast)
                {
                    Title = Resources.Blast_Text,
                    Image = applicationResources.Lookup<Geometry>("BlastIcon/2px"),
                    View = "BlastSettingView"
                },
            };
        }

        /// <summary>
        /// Uses the journal captured in OnNavigatedTo, so a navigation to this page must happen
        /// first.
        /// </summary>
        public DelegateCommand GoBackCommand => goBackCommand ?? (goBackCommand = new DelegateCommand(() =>
        {
            journal.GoBack();
        }));
        public ClientSettingsViewModel(IApplication app, IApplicationResources applicationResources, IRegionManager regionManager)
            : base(regionManager, app.GetLogger<ClientSettingsViewModel>())
        {
            this.preference = app.Preference; 
            this.applicationResources = applicationResources;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The journal is taken again on every navigation, because IsNavigationTarget returning
            // true makes the region reuse this instance.
            journal = navigationContext.NavigationService.Journal;
            // Preferences are reloaded on every visit, so the page starts from the stored values.
            preference.Load();
            SelectedItem = SettingItems.FirstOrDefault();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Writes the preferences back when the user leaves the page.
            preference.Save();
        }
    }
}

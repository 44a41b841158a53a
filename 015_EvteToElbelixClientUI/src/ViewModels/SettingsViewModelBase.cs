/*
 * Shared base for settings pages: a lazily built list of SettingItem entries, each naming a
 * category, an optional id, a title, an icon and a view, plus a selected item whose setter
 * navigates the page's region to that item's view. Derived classes supply the region name, the
 * items and the navigation parameters, and call ResetSettingItems to force a rebuild.
 */
using Microsoft.Extensions.Logging;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SettingItem
    {
        public SettingItem(SettingType category, string id = null)
        {
            Category = category;
            Id = id;
        }

        public SettingType Category { get; }
        public string Id { get; }

        public string Title { get; set; }
        public System.Windows.Media.Geometry Image { get; set; }
        public string View { get; set; }

        public object AssociatedData { get; set; }

        public bool IsKindOf(SettingType category, string id)
        {
            // An item with a null Id matches any id in its category; otherwise the ids must be
            // equal. Example: a Desktop item with Id "a" does not match (Desktop, "b").
            return category == Category && (Id is null || id == Id);
        }
    }

    public abstract class SettingsViewModelBase : BindableBase
    {
        private readonly IRegionManager regionManager;
        private readonly ILogger logger;
        private ObservableCollection<SettingItem> settingItems;
        private SettingItem selectedItem;

        public abstract string RegionName { get; }

        protected abstract ObservableCollection<SettingItem> CreateSettingItems();

        public IRegionManager RegionManager
        {
            get => regionManager;
            init => SetProperty(ref regionManager, value);
        }

        public ObservableCollection<SettingItem> SettingItems
        {
            // Built on first read and cached until ResetSettingItems; if CreateSettingItems
            // returns null, it is called again on the next read.
            get => settingItems ??= CreateSettingItems();
        }

        public SettingItem SelectedItem
        {
            get => selectedItem;
            set
            {
                // Navigation below runs on every set, even when the value is unchanged, because it
                // does not depend on SetProperty's result.
                SetProperty(ref selectedItem, value);

                if (RegionName != null)
                {
                    if (selectedItem?.View != null)
                    {
                        // Uses the region manager given to the constructor, which for
                        // ServerSettingsViewModel is its scoped child.
                        regionManager.RequestNavigate(RegionName, selectedItem.View, CreateNavigationParameters(selectedItem));
                        return;
                    }
                }

                // Reached when there is no region name, no item or no view; it only writes a trace
                // log.
                logger.For().Trace("No region or view specified for {category}", selectedItem?.Category);
            }
        }

        protected virtual NavigationParameters CreateNavigationParameters(SettingItem item) { return null; }

        protected void ResetSettingItems()
        {
            // Clearing the cache and raising the change makes bound views read SettingItems again,
            // which rebuilds it.
            settingItems = null;
            RaisePropertyChanged(nameof(SettingItems));
        }

        public SettingsViewModelBase(IRegionManager regionManager, ILogger logger)
        {
            this.logger = logger;
            RegionManager = regionManager;
        }
    }
}

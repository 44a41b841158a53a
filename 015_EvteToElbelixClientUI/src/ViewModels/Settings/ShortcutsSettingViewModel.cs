/*
 * Settings page for automatic shortcut installation on one server. The value comes from group
 * policy when set, and otherwise from the server preference. In Ws1 mode it reads false and cannot
 * be changed.
 */
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class ShortcutsSettingViewModel : ServerSettingViewModelBase
    {
        [NavigatedToSupported]
        public bool AllowChangeShortcutsInstall => groupPolicies.AutoInstallShortcuts == null && !Server.IsWs1Mode ;

        [NavigatedToSupported]
        public bool AutoInstallShortcutsEnabled
        {
            // Example: outside Ws1 mode, with policy null and preference true, this reads true;
            // with policy false, it reads false whatever the preference holds.
            get => !Server.IsWs1Mode ? groupPolicies.AutoInstallShortcuts ?? ServerPreference.InstallShortcutEnabled : false;
            set
            {
                // Writes are ignored while policy or Ws1 mode locks the setting.
                if (AllowChangeShortcutsInstall)
                {
                    ServerPreference.InstallShortcutEnabled = value;
                }
            }
        }

        private readonly IGroupPolicies groupPolicies;

        public ShortcutsSettingViewModel(IGroupPolicies groupPolicies)
        {
            this.groupPolicies = groupPolicies;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            RaisePropertiesChangedOnNavigatedTo();
        }
    }
}

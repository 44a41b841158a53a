/*
 * Exposes the per-server "sign out when disconnecting" option, which group policy can override.
 * When ForcePrivateMode is true, the getter always reports true and
 * CanUpdateAutoSignOutWhenDisconnecting is false. Otherwise the value is read from and written to
 * Server.ServerPreference.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class GeneralSettingViewModel : ServerSettingViewModelBase
{
    private readonly IGroupPolicies groupPolicies;

    /// <summary>
    /// Check if the feature of turning off auto sign out option when disconnecting is allowed.
    /// </summary>
    public bool CanUpdateAutoSignOutWhenDisconnecting => groupPolicies?.ForcePrivateMode != true;

    [NavigatedToSupported]
    public bool AutoSignOutWhenDisconnecting
    {
        // A null groupPolicies counts as no policy, so the server preference is used.
        get => groupPolicies?.ForcePrivateMode == true ? true : Server.ServerPreference.AutoSignOutWhenDisconnecting;
        // The setter does not check the policy; only the getter reflects it.
        set => Server.ServerPreference.AutoSignOutWhenDisconnecting = value;
    }

    public GeneralSettingViewModel(IGroupPolicies groupPolicies)
    {
        this.groupPolicies = groupPolicies;
    }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);
        // Runs after the base assigns Server, so the refreshed values come from the server just
        // navigated to.
        RaisePropertiesChangedOnNavigatedTo();
    }
}

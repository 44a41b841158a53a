/*
 * Lists the current server's entitlements that allow multi-launch, each wrapped in a view object
 * made by entitlementItemService. The list is cleared and refilled on every navigation, keeping
 * the same collection instance.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class MultiLaunchSettingViewModel : ServerSettingViewModelBase
{
    private readonly IEntitlementItemService entitlementItemService;
    private ObservableCollection<object> multiLaunchEntitlements;

    /// <summary>
    /// Created once and reused, so bindings keep the same collection while its contents are
    /// replaced.
    /// </summary>
    public ObservableCollection<object> MultiLaunchEntitlements => multiLaunchEntitlements ??= new ObservableCollection<object>();

    public MultiLaunchSettingViewModel(IEntitlementItemService entitlementItemService)
    {
        this.entitlementItemService = entitlementItemService;
    }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);

        // Get the list of entitlements which can be set multi-launch flag.
        MultiLaunchEntitlements.Clear();
        // The query is deferred, so Any and AddRange each run it. GetEntitlements is therefore
        // called twice, and the first matching view is created once more during Any.
        var entitlements = Server.GetEntitlements().Where(item => item.CanMultiLaunch).Select(item => entitlementItemService.CreateEntitlementView(item, Server));
        // With no matching entitlements, the list stays cleared and no extra notification is
        // raised.
        if (entitlements.Any())
        {
            MultiLaunchEntitlements.AddRange(entitlements);
            RaisePropertyChanged(nameof(MultiLaunchEntitlements));
        }
    }
}

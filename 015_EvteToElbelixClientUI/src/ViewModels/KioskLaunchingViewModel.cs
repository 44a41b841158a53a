/*
 * Backs the kiosk launching screen. It keeps the server and the launch item id from navigation and
 * shows a retry message when a launch is retried. The constructor subscribes to retry events on
 * the UI thread for the object's whole life. Each navigation clears the message.
 */
using Microsoft.Extensions.Localization;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class KioskLaunchingViewModel : BindableBase, INavigationAware
{
    private readonly IStringLocalizer localizer;
    private string launchItem;
    private IServer server;

    public string RetryMessage { get; private set; }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        server = navigationContext.Parameters.GetValue<IServer>(nameof(server));
        var item = navigationContext.Parameters.GetValue<string>(nameof(launchItem));
        // A blank or whitespace id keeps the id from the earlier navigation.
        if (string.IsNullOrWhiteSpace(item) == false)
        {
            launchItem = item;
        }

        RetryMessage = null;
        // RetryMessage is an auto-property, so the change is announced by hand.
        RaisePropertyChanged(nameof(RetryMessage));
    }

    public KioskLaunchingViewModel(IEventAggregator eventAggregator, IStringLocalizer localizer)
    {
        this.localizer = localizer;

        eventAggregator.GetEvent<EntitlementLaunchRetryEvent>().Subscribe(OnEntitlementLaunchRetry, ThreadOption.UIThread);
    }

    private void OnEntitlementLaunchRetry(EntitlementLaunchRetryEventArgs arg)
    {
        if (server == arg.Server)
        {
            var entitlement = server.LookupEntitlement(launchItem);
            // The message is shown only when the looked-up entitlement has the event's id.
            if (entitlement.Id.Equals(arg.EntitlementId))
            {
                var type = entitlement.IsDesktop ? localizer["DesktopSession.Text"] : localizer["AppSession.Text"];
                // The session type text fills both placeholders of the format.
                RetryMessage = string.Format(localizer["ConnectionRetryMessage.Format"], type, type);
                RaisePropertyChanged(nameof(RetryMessage));
            }
        }
    }
}

/*
 * Backs the launching progress screen. Navigation takes the server and the entitlement being
 * launched, sets the title from its kind and clears the message. The constructor subscribes on the
 * UI thread to three events that set Message. Session connecting and loading events show fixed
 * texts for any session. Retry events show a retry text only for this server and entitlement id.
 */
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class LaunchingViewModel : BindableBase, INavigationAware
{
    private readonly IEventAggregator eventAggregator;
    private readonly IStringLocalizer localizer;
    private DelegateCommand cancelCommand;
    private IServer server;
    private IEntitlement launchItem;
    private string title;
    private string message;

    /// <summary>
    /// Cancels the server's entitlement actions and its launch connection, allowing the client to
    /// exit.
    /// </summary>
    public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            server?.CancelEntitlementActions();
            server.CancelLaunchItemConnect(canExitClient: true);
        }));

    public string Title
    {
        get => title;
        private set => SetProperty(ref title, value);
    }

    public string Message
    {
        get => message;
        private set => SetProperty(ref message, value);
    }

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
        launchItem = navigationContext.Parameters.GetValue<IEntitlement>(nameof(launchItem));

        // Desktop is checked first, then application, then application session. If none of them
        // matches, Title keeps its earlier value.
        if (launchItem.IsDesktop)
        {
            Title = Resources.LaunchingDesktop_Text;
        }
        else if (launchItem.IsApplication)
        {
            Title = Resources.LaunchingApp_Text;
        }
        else if (launchItem.IsApplicationSession)
        {
            Title = Resources.LaunchingAppSessions_Text;
        }

        // Clears any message from an earlier launch so only this launch's events fill it.
        Message = null;
    }

    public LaunchingViewModel(IEventAggregator eventAggregator, IStringLocalizer localizer)
    {
        this.eventAggregator = eventAggregator;
        this.localizer = localizer;

        eventAggregator.GetEvent<EntitlementLaunchRetryEvent>().Subscribe(OnEntitlementLaunchRetry, ThreadOption.UIThread);

        // Neither handler checks which session raised the event.
        eventAggregator.GetEvent<SessionConnectingEvent>().Subscribe(session => Message = Resources.Connecting_Text, ThreadOption.UIThread);
        eventAggregator.GetEvent<SessionLoadingEvent>().Subscribe(session => Message = Resources.GettingAppUp_Text, ThreadOption.UIThread);
    }

    private void OnEntitlementLaunchRetry(EntitlementLaunchRetryEventArgs arg)
    {
        if (server == arg.Server && launchItem.Id == arg.EntitlementId)
        {
            // The session type text fills both placeholders of the format.
            var type = launchItem.IsDesktop ? localizer["DesktopSession.Text"] : localizer["AppSession.Text"];
            Message = string.Format(localizer["ConnectionRetryMessage.Format"], type, type);
        }
    }
}

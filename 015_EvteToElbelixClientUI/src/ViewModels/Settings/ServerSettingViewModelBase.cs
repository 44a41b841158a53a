/*
 * Common base for per-server settings pages. On navigation it copies the "Server" and "Data"
 * parameters into Server and AssociatedData, which derived pages use after calling
 * base.OnNavigatedTo. ServerPreference dereferences Server, so it is only usable after that first
 * navigation.
 */
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class ServerSettingViewModelBase : NavigationViewModelBase
{
    public IServer Server { get; protected set; }

    public object AssociatedData { get; protected set; }

    public IServerPreference ServerPreference => Server.ServerPreference;

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);
        Server = navigationContext.Parameters.GetValue<IServer>("Server");
        AssociatedData = navigationContext.Parameters.GetValue<object>("Data");
    }
}

/*
 * Opens the server settings view for a server, a setting type and an optional selected item name.
 * The view is either shown as a modeless dialog or reached by publishing a
 * ServerSettingsNavigationEvent. Both paths carry the same three parameters, which
 * CreateParameters builds.
 */
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.Services;

public class ServerSettingsViewService : IServerSettingsViewService
{
    private readonly IDialogServiceEx dialogService;
    private readonly IEventAggregator eventAggregator;

    private IEnumerable<KeyValuePair<string, object?>> CreateParameters(
        IServer server,
        SettingType settingType,
        string? name)
    {
        // These key names are shared by the dialog and navigation paths, so whatever reads them
        // must use the same strings; a null name is passed through as is.
        return new Dictionary<string, object?>
        {
            { "server", server },
            { "selectedItemName", name },
            { "selectedItemType", settingType },
        };
    }

    public IDialogWindowEx ShowDialog(IServer server, SettingType settingType, string? name)
    {
        var parameter = new DialogParameters();
        parameter.FromParameters(CreateParameters(server, settingType, name));

        // Opens the view without blocking and returns the window, so the caller can keep a handle
        // to it.
        return dialogService.ShowModaless("ServerSettingsView", parameter);
    }

    public void NavigateToPage(IServer server, SettingType settingType, string? name)
    {
        var navigationParameter = new NavigationParameters();
        navigationParameter.FromParameters(CreateParameters(server, settingType, name));
        // Navigation is not requested directly; it is published as an event for a subscriber to
        // handle.
        eventAggregator.GetEvent<ServerSettingsNavigationEvent>().Publish(navigationParameter);
    }

    public ServerSettingsViewService(IDialogServiceEx dialogService, IEventAggregator eventAggregator)
    {
        this.dialogService = dialogService;
        this.eventAggregator = eventAggregator;
    }
}

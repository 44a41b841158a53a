using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IServerSettingsViewService
    {
        IDialogWindowEx ShowDialog(IServer server, SettingType settingType, string name);

        void NavigateToPage(IServer server, SettingType settingType, string name);
    }
}

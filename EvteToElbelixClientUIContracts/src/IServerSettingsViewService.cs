/*
 * Opens a server's settings as a dialog or a page, on the General section unless another
 * SettingType is given.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IServerSettingsViewService
    {
        IDialogWindowEx ShowDialog(IServer server, SettingType settingType = SettingType.General, string name = null);

        void NavigateToPage(IServer server, SettingType settingType = SettingType.General, string name = null);
    }
}

/*
 * Exposes one command, ReconnectToServer, which calls GetStuffBack on the server given to the
 * constructor; the command is built on first access and then reused.
 */
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class ReconnectConfirmViewModel : BindableBase
{
    IServer server;
    DelegateCommand reconnectToServer;

    public ICommand ReconnectToServer =>
        reconnectToServer ?? (reconnectToServer = new DelegateCommand(delegate {
            server.GetStuffBack();
        }));

    public ReconnectConfirmViewModel(IServer server)
    {
        this.server = server;
    }
}

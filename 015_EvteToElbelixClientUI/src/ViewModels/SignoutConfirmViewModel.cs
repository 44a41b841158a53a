/*
 * Backs the sign-out confirmation: confirming disconnects the server with true, where the log-off
 * confirmation passes false. The command is created once and does nothing when the server is null.
 */
using Prism.Commands;
using EvteTo.Elbelix.Client.Contracts;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.UI.Properties;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SignoutConfirmViewModel : BindableBase
    {
        private IServer server;
        private DelegateCommand signOutAccount;

        public ICommand SignOutAccountConfirmed
        {
            get
            {
                return signOutAccount ??= new DelegateCommand(() =>
                {
                    server?.Disconnect(true);
                });
            }
        }

        public SignoutConfirmViewModel(IServer server)
        {
            this.server = server;
        }
    }
}

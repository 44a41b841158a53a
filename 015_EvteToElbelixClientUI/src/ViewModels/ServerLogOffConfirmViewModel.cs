/*
 * Backs the log-off confirmation. The warning text is chosen from the server's session state when
 * the view model is built. The confirm command disconnects the server with false as argument,
 * whereas the sign-out confirmation passes true.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Linq;
using System.Windows.Input;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class ServerLogOffConfirmViewModel : BindableBase
    {
        private IServer server;
        private DelegateCommand logoffServer;

        private string serverLogOffConfirmText;

        public string ServerLogOffConfirmText
        {
            get { return serverLogOffConfirmText; }
            set
            {
                SetProperty(ref serverLogOffConfirmText, value);
            }
        }

        public ICommand LogOffServerConfirmed
        {
            get
            {
                // Created once on first read; it does nothing when no server was given.
                return logoffServer ??= new DelegateCommand(() =>
                {
                    server?.Disconnect(false);
                });
            }
        }

        public ServerLogOffConfirmViewModel(IServer server)
        {
            this.server = server;
            // Determine text for the UI
            if (server.SessionsToForceLogoffAfterDisconnection.Any())
            {
                // The checks run in priority order. Sessions to be forced off after disconnection
                // take precedence over sessions that are merely meaningful, and the plain text is
                // used only when both lists are empty. The constructor reads server directly, so
                // it must not be null here.
                ServerLogOffConfirmText = Resources.ServerLogOffConfirmWithSessionToForceLogoff_Text;
            }
            else if (server.MeaningfulSessions.Any())
            {
                ServerLogOffConfirmText = Resources.ServerLogOffConfirmWithSessionConnected_Text;
            }
            else
            {
                ServerLogOffConfirmText = Resources.ServerLogOffConfirm_Text;
            }
        }
    }
}

/*
 * Wraps one server as an entry in the server list, exposing its name, description and auto-connect
 * flag for binding. It also offers three commands: delete the server, ask the server service to
 * connect to it, or reset the anonymous-login state stored for it. Each command is built on first
 * read and the same instance is returned afterwards.
 */
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models.Requests;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    internal class ServerItem : BindableBase
    {
        private readonly IServer server;
        private readonly IServerService serverService;
        private readonly IPreference preference;

        private DelegateCommand deleteCommand;
        private DelegateCommand connectCommand;
        private DelegateCommand wipeUnauthenticatedAccountCommand;

        public DelegateCommand DeleteCommand
        {
            get
            {
                // Deletion goes through the shared server service, which owns the server
                // collection; this item keeps no list of its own.
                return deleteCommand ??= new DelegateCommand(() =>
                {
                    serverService.DeleteServer(server);
                });
            }
        }

        public DelegateCommand ConnectCommand
        {
            get
            {
                // A new request object is built on every execution, and it carries both the server
                // and the service.
                return connectCommand ??= new DelegateCommand(() =>
                {
                    serverService.RequestConnect(new ServerConnectRequest(server, serverService));
                });
            }
        }

        public DelegateCommand WipeUnauthenticatedAccountCommand
        {
            get
            {
                return wipeUnauthenticatedAccountCommand ??= new DelegateCommand(() =>
                {
                    if (server != null)
                    {
                        // Turning the prompt back on and clearing the remembered user makes the
                        // next unauthenticated connection ask again. The save persists that
                        // change, and the notification hides the menu item, since its visibility
                        // reads AnonymousPrompt.
                        server.ServerPreference.AnonymousPrompt = true;
                        server.ServerPreference.LastAnonymousUser = null;
                        server.Preference.SaveServer(server.ServerPreference);
                        RaisePropertyChanged(nameof(WipeUnauthenticatedAccountMenuItemVisiable));
                    }
                });
            }
        }

        public string Name { get => server.Name; }

        public string DisplayName { get => server.Name.ReplaceLineBreakingChars(); }

        public string Description { get => server.Description ?? Name; }

        public bool IsAutoConnectServer
        {
            get { return server.Uri.Equals(preference.AutoConnectServer); }
            // Setting true stores this server's URI, replacing whichever server was stored before;
            // setting false stores null.
            set { preference.AutoConnectServer = value ? server.Uri : null; }
        }

        public bool WipeUnauthenticatedAccountMenuItemVisiable
        {
            // With a null server the left side is null, so the comparison yields false and the
            // item stays hidden. The item is shown only once AnonymousPrompt is false.
            get => server?.ServerPreference.AnonymousPrompt == false;
        }

        public ServerItem(IServer server, IServerService serverService, IPreference preference)
        {
            this.server = server;
            this.serverService = serverService;
            this.preference = preference;
        }

        public override string ToString()
        {
            return Name;
        }

    }
}

/*
 * Backs a protocol switch dialog for one entitlement on one server, both given with the existing
 * protocol to the constructor. ConnectCommand relaunches a desktop entitlement with that existing
 * protocol, LogoutAndReconnectCommand hands the entitlement id to the server, and CancelCommand
 * stops pending entitlement actions and the launch.
 */
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SwitchProtocolViewModel : BindableBase
    {
        private AttachableBehavior<ContentDialog> switchProtocolDialog;
        private IServer server;

        private string entitlementId;
        private RemoteProtocol? existingProtocol;

        private DelegateCommand connectCommand;
        private DelegateCommand logoutAndReconnectCommand;
        private DelegateCommand cancelCommand;

        #region Commands

        public IAttachableBehavior SwitchProtocolDialog => switchProtocolDialog ?? (switchProtocolDialog = new AttachableBehavior<ContentDialog>());

        /// <summary>
        /// Does nothing when no existing protocol was given or the entitlement is not a desktop;
        /// otherwise the pending launch connect is cancelled with false before the protocol is
        /// overwritten and the entitlement launched.
        /// </summary>
        public DelegateCommand ConnectCommand => connectCommand ?? (connectCommand = new DelegateCommand(() =>
        {
            if (existingProtocol.HasValue)
            {
                var entitlement = server.LookupEntitlement(entitlementId);
                if (entitlement.IsDesktop)
                {
                    server.CancelLaunchItemConnect(false);
                    entitlement.Protocol = (RemoteProtocol)existingProtocol;
                    server.Launch(entitlement);
                }
            }
        }));

        public DelegateCommand LogoutAndReconnectCommand => logoutAndReconnectCommand ?? (logoutAndReconnectCommand = new DelegateCommand(() =>
        {
            server.LogoffDesktopAndReconnect(entitlementId);
        }));

        /// <summary>
        /// Unlike the other commands it tolerates a null server, and passes true to
        /// CancelLaunchItemConnect where ConnectCommand passes false.
        /// </summary>
        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            server?.CancelEntitlementActions();
            server?.CancelLaunchItemConnect(true);
        }));
        #endregion

        public SwitchProtocolViewModel(string entitlementId, RemoteProtocol? existingProtocol, IServer server)
        {
            this.entitlementId = entitlementId;
            this.existingProtocol = existingProtocol;
            this.server = server;
        }


    }
}

/*
 * Supplies the choice lists for launch item settings: full and custom desktop layouts,
 * resolutions, scalings and the Blast, PCoIP and RDP protocol views. It also builds entitlement
 * and protocol views, reads and stores a preferred desktop layout through a session preference,
 * and sends layout and display change notifications.
 */
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IEntitlementItemService
    {
        IList<IDesktopLayoutView> FullDesktopLayouts { get; }

        IList<IDesktopLayoutView> CustomDesktopLayouts { get; }

        IList<IResolutionView> Resolutions { get; }

        IList<IDpiScalingView> Scalings { get; }

        IRemoteProtocolView BlastProtocol { get; }

        IRemoteProtocolView PCoIPProtocol { get; }

        IRemoteProtocolView RDPProtocol { get; }

        IEntitlementView CreateEntitlementView(IEntitlement entitlement, IServer server);

        IEnumerable<IRemoteProtocolView> CreateRemoteProtocolViews(IEnumerable<RemoteProtocol> protocols);

        IDesktopLayoutView GetPreferredDesktopLayout(ISessionPreference preference);

        /// <summary>
        /// Storing a layout and announcing a layout change are separate calls, each taking the
        /// entitlement and the preference.
        /// </summary>
        void SetPreferredDesktopLayout(IEntitlement entitlement, ISessionPreference preference, IDesktopLayoutView desktopLayout);

        void NotifyDesktopLayoutChanged(IEntitlement entitlement, ISessionPreference preference);

        void NotifyApplicationDisplayChanged();
    }
}

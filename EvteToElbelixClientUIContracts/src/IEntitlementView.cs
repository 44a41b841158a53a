/*
 * A launch item as the UI binds it: Prism commands to launch it and to open its settings, plus an
 * icon refresh.
 */
using Prism.Commands;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IEntitlementView
    {
        IEntitlement Entitlement { get; }

        DelegateCommand LaunchCommand { get; }

        DelegateCommand SettingsCommand { get; }

        void UpdateIcon();
    }
}

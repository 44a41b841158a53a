/*
 * Decides whether a server's shortcuts are installed directly, offered through a confirmation
 * event, or left alone. InstallShortcuts acts only when the server reports shortcuts configured or
 * its preference lists at least one. A group policy value, when present, overrides every
 * preference; otherwise a parametric install-then-quit flag or the preference's enable flag
 * installs at once, and the prompt flag publishes ShortcutsInstallConfirmEvent with the server.
 */
namespace EvteTo.Elbelix.Client.Models.Emitters
{
    using Prism.Events;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Contracts.Preferences;
    using EvteTo.Elbelix.Client.Events;

    internal class ShortcutsInstallEmitter
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IGroupPolicies groupPolicies;
        private readonly IParametricPreference parametricPreference;

        private readonly IServer server;
        private readonly IServerService serverService;

        public ShortcutsInstallEmitter(IEventAggregator eventAggregator, IGroupPolicies groupPolicies, IParametricPreference parametricPreference, IServer server, IServerService serverService)
        {
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
            this.parametricPreference = parametricPreference;
            this.server = server;
            this.serverService = serverService;
        }

        public void InstallShortcuts()
        {
            if (this.server.IsShortcutsConfigured() || this.server.ServerPreference.Shortcuts.Count > 0)
            {
                // A null policy means not set; true installs, false suppresses both installing and
                // prompting.
                if (this.groupPolicies.AutoInstallShortcuts == null)
                {
                    // A missing parametric preference counts as false here; with enable and prompt
                    // both true, shortcuts install without asking.
                    if (this.parametricPreference?.InstallShortcutsThenQuit == true || this.server.ServerPreference.InstallShortcutEnabled)
                    {
                        this.server.InstallShortcuts();
                    }
                    else if (this.server.ServerPreference.InstallShortcutPrompt)
                    {
                        this.eventAggregator.GetEvent<ShortcutsInstallConfirmEvent>().Publish(this.server);
                    }
                }
                else
                {
                    if (this.groupPolicies.AutoInstallShortcuts.Value)
                    {
                        this.server.InstallShortcuts();
                    }
                }
            }
        }
    }
}

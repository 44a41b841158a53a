/*
 * Decides whether a request is handed to an already running process. Group policy user affinity
 * overrides the options' use-existing flag. Link requests and use-existing requests build a server
 * connection from the options and send the start arguments through the process identity. A
 * successful send ends the run with OK, and any other outcome returns null.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class UseExistingHandler: ParametricHandler<ParametricPreference>
    {
        private IProcessIdentity processIdentity;
        private readonly IGroupPolicies groupPolicies;

        public UseExistingHandler(IProcessIdentity processIdentity, IGroupPolicies groupPolicies): base()
        {
            this.processIdentity = processIdentity;
            this.groupPolicies = groupPolicies;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            // Don't broadcast command line arguments to existing process when start
            if (options.IsStartup && (groupPolicies.NonInteractiveEnabled == true || options?.NonInteractive == true))
            {
                // A starting non-interactive run, set by policy or by option, keeps its arguments
                // instead of sending them on.
                return null;
            }
            
            bool useExisting = options.UseExisting ?? false;

            // User affinity group policy has higher priority 
            if (groupPolicies.UserAffinity != null)
            {
                useExisting = groupPolicies.UserAffinity.Value;
            }

            // Command-line requests go on only with use-existing set; link requests always try.
            if (options.ParametricType != ParametricType.URI && !useExisting)
            {
                return null;
            }

            // Only a link request with use-existing set may launch a desktop in the other process.
            var canLaunchDesktop = useExisting && options.ParametricType == ParametricType.URI;
            var serverConnection = GetServerConnection(options);
            // Without a server URL there is no connection, so nothing is sent and null is
            // returned.
            if (serverConnection != null && processIdentity.SendMessage(options.StartArgs, serverConnection, canLaunchDesktop))
            {
                return ExitCode.OK;
            }

            return null;
        }

        private IServerConnection GetServerConnection(ParametricPreference options)
        {
            if (string.IsNullOrEmpty(options.ServerURL))
            {
                return null;
            }

            // Unattended is true only for an explicit true; null and false both map to false.
            return new ServerConnection()
            {
                IsFromURI = (options.ParametricType == ParametricType.URI),
                ServerAddress = options.ServerURL.BuildHttpsUri(),
                Mid = options.Mid,
                UserName = options.UserName,
                DomainName = options.DomainName,
                ElbelixId = options.ElbelixId,
                Unattended = options.Unattended == true,
                UnauthenticatedAccessAccount = options.UnauthenticatedAccessAccount
            };
        }
    }
}

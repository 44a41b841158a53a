/*
 * Requests a server connection when a URL is available, taking the group policy URL first and the
 * command-line ServerURL second. A policy URL always wins, and a command-line URL whose host or
 * port differs from it aborts instead of connecting. Unattended runs record these failures in the
 * process exit code. Returns false only when neither source gives a URL, so later handlers run.
 */
using System;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class ConnectHandler : Handler<Options>
    {
        private readonly IServerService serverService;
        private readonly IGroupPolicies groupPolicies;
        private readonly ILogger logger;

        public ConnectHandler(IServerService serverService, IGroupPolicies groupPolicies, ILogger logger)
        {
            this.serverService = serverService;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
        }

        private protected override bool Handle(Options options, bool selfSender)
        {
            // The run counts as unattended if policy forces non-interactive mode or either option
            // flag is set, and only then is Environment.ExitCode set on failure.
            var unattended = groupPolicies.NonInteractiveEnabled == true || options?.NonInteractive == true || options?.Unattended == true;
            var uri = groupPolicies.ServerURL.BuildHttpsUri();
            if (uri != null)
            {
                if (!string.IsNullOrEmpty(options.ServerURL))
                {
                    var optionUri = options.ServerURL.BuildHttpsUri();
                    // Only host and port are compared, ignoring case, so a URL with the policy
                    // host and port but a different path still matches.
                    if (Uri.Compare(uri, optionUri,
                                    UriComponents.Host | UriComponents.Port,
                                    UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        logger.LogError($"Abort to connect to server '{options.ServerURL}' due to conflicts of group policy setting '{groupPolicies.ServerURL}'.");
                        if (unattended)
                        {
                            Environment.ExitCode = (int)ExitCode.CLIGPOConflict;
                        }
                        return true; // No need to propagate to next handler, for not to launch broker.
                    }
                }
                logger.LogDebug($"Forced to connect to server '{groupPolicies.ServerURL}' by group policy setting.");
                // Connects to the policy URI rather than the option URI, even when the option
                // supplied a matching one.
                serverService.RequestConnect(serverService.Resolve(uri), new ParametricPreference(options));
                return true; // No need to propagate to next handler, for not to launch broker.
            }

            // With neither a policy URL nor an option URL there is nothing to connect to, so the
            // next handler gets the options.
            if (string.IsNullOrEmpty(options.ServerURL))
            {
                return false;
            }

            var targetUri = options.ServerURL.BuildHttpsUri();
            // When BuildHttpsUri gives null, the options are still consumed, so no later handler
            // runs.
            if (targetUri == null)
            {
                System.Console.WriteLine("Invalid ServerURL: " + options.ServerURL);
                logger.LogDebug("Invalid ServerURL: " + options.ServerURL);
                if (unattended)
                {
                    Environment.ExitCode = (int)ExitCode.InvalidServerURL;
                }
                return true;
            }

            logger.LogDebug($"ConnectHandler.Handle: Request connect '{options.ServerURL}'");
            serverService.RequestConnect(serverService.Resolve(targetUri), new ParametricPreference(options));

            return true; // No need to propagate to next handler, for not to launch broker.
        }
    }
}

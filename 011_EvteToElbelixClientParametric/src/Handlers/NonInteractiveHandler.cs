using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    /// <summary>
    /// Enabled either by the option or by group policy; policy alone is enough to force this mode.
    /// </summary>
    internal class NonInteractiveHandler : ParametricHandler<ParametricPreference>
    {
        private readonly ILogger logger;
        private IGroupPolicies groupPolicies;

        public NonInteractiveHandler(ILogger logger, IGroupPolicies groupPolicies) : base()
        {
            this.logger = logger;
            this.groupPolicies = groupPolicies;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options?.NonInteractive != true && groupPolicies.NonInteractiveEnabled != true)
            {
                return null;
            }

            // Server restriction take precedence
            // Server is mandatory setting in Non-interactive mode
            var serverUri = groupPolicies.ServerURL.BuildHttpsUri() ?? options.ServerURL?.BuildHttpsUri();
            if (serverUri == null)
            {
                OutputError(logger, "Could not start client in nonInteractive mode without valid server URL specified.");
                return ExitCode.InvalidArguments;
            }

            // When supporting multiple authentication methods, at least one credential is provided.
            bool hasCredentials = false;

            // Logon as current user support
            bool logInAsCurrentUser = groupPolicies.LogInAsCurrentUser ?? options?.LoginAsCurrentUser ?? false;
            hasCredentials = logInAsCurrentUser;

            // SAML logon support
            bool hasSamlToken = options?.SAMLart != null;
            hasCredentials = hasCredentials || hasSamlToken;

            // Smart card support
            bool hasSmartCardPIN = options?.SmartCardPIN != null;
            hasCredentials = hasCredentials || hasSmartCardPIN;

            // Unauthenticated access support
            bool hasUnauthenticatedAccess = groupPolicies.UnauthenticatedAccessEnabled ?? options?.UnauthenticatedAccessEnabled ?? false;
            // Unauthenticated access counts only when an account name is also given, from policy
            // or options.
            hasCredentials = hasCredentials || hasUnauthenticatedAccess &&
                !string.IsNullOrEmpty(groupPolicies.UnauthenticatedAccessAccount ?? options?.UnauthenticatedAccessAccount);

            string userName = groupPolicies.UserName ?? options?.UserName;

            // User name support
            // Require at least a user name with style of UPN, SAM or NetBios.
            bool hasUserName = userName.IsSAMAccountName() || userName.IsUserPrincipalName() || userName.IsValidUsername();
            // Must have a domain if the user name has no domain embedded
            hasUserName = hasUserName && (!string.IsNullOrEmpty(groupPolicies.DomainName ?? options?.DomainName) || userName.ContainsDomain());

            hasCredentials = hasCredentials || hasUserName;

            // Any one of current user, SAML artifact, smart card PIN, unauthenticated account or a
            // usable user name is enough.
            if (!hasCredentials)
            {
                OutputError(logger, "Could not start client in nonInteractive mode without logon details specified.");
                return ExitCode.NotAuth;
            }

            logger.For().Debug("Request connection to {serverURL} in nonInteractive mode.", serverUri);

            return null;
        }
    }
}

/*
 * Checks the options for the InstallShortcutsThenQuit operation and turns a missing server or
 * missing logon details into an exit code. Handle returns null both when the flag is off and when
 * every check passes. Each failure writes the same message to the log and to the console before it
 * returns.
 */
using System;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Parametric.Handlers;

internal class AppManagementHandler : ParametricHandler<ParametricPreference>
{
    private readonly ILogger logger;
    private IGroupPolicies groupPolicies;

    public AppManagementHandler(ILogger logger, IGroupPolicies groupPolicies)
    {
        this.logger = logger;
        this.groupPolicies = groupPolicies;
    }

    /// <summary>
    /// Logon details count as present when current-user login is on, when a SAML artifact or smart
    /// card PIN is given, or when a user name comes with a domain. Example: with user name "user1",
    /// no policy values and a DomainName option of "D", hasDomainName is true, so the check passes
    /// and null is returned.
    /// </summary>
    private protected override ExitCode? Handle(ParametricPreference? options)
    {
        if (options?.InstallShortcutsThenQuit != true)
        {
            return null;
        }

        if (string.IsNullOrEmpty(options.ServerURL))
        {
            var message = "Could not perform InstallShortcutsThenQuit operation without valid server URL specified.";
            logger.For().Error(message);
            Console.WriteLine(message);
            return ExitCode.InvalidArguments;
        }

        if (options.ServerURL.BuildHttpsUri() == null)
        {
            var message = "Could not perform InstallShortcutsThenQuit operation without valid server URL specified.";
            Console.WriteLine(message);
            logger.For().Error(message);
            return ExitCode.InvalidArguments;
        }

        // Group policy takes precedence over the option; when neither is set, current-user login
        // is off.
        var loginAsCurrentUser = groupPolicies.LogInAsCurrentUser ?? options?.LoginAsCurrentUser ?? false;
        var isSAMLarted = options.SAMLart != null;
        var isSmartCardAuthed = options.SmartCardPIN != null;

        var userName = groupPolicies.UserName ?? options?.UserName;
        var hasDomainName = !string.IsNullOrEmpty(groupPolicies.DomainName) || !string.IsNullOrEmpty(options?.DomainName) || userName.IsUserPrincipalName() || userName.IsSAMAccountName();
        if (!loginAsCurrentUser && !isSAMLarted && !isSmartCardAuthed)
        {
            if (string.IsNullOrEmpty(userName) || !hasDomainName)
            {
                var message = "Could not perform InstallShortcutsThenQuit operation without logon details specified.";
                logger.For().Error(message);
                Console.WriteLine(message);
                return ExitCode.NotAuth;
            }
        }

        logger.For().Debug("Request connect '{ServerURL}'", options.ServerURL);
        return null;
    }
}

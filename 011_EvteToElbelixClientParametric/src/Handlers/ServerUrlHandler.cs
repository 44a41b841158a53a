/*
 * Enforces a group policy server URL on the parsed options. When policy gives a valid URL, an
 * options URL that points elsewhere aborts the run with a conflict code and stores a localized
 * error on the options. Otherwise the policy URL replaces the options' URL. Without a valid policy
 * URL, the options are left unchanged.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Infra;
using Microsoft.Extensions.Localization;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class ServerUrlHandler : ParametricHandler<ParametricPreference>
    {
        private readonly IGroupPolicies groupPolicies;
        private readonly IPreference preference;
        private readonly ILogger logger;
        private readonly IStringLocalizer localizer;

        public ServerUrlHandler(IApplication app, IStringLocalizer localizer) : base()
        {
            this.groupPolicies = app.Policies;
            this.preference = app.Preference;
            this.logger = app.GetLogger<ServerUrlHandler>();
            this.localizer = localizer;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            var optionsServerUri = options.ServerURL?.BuildHttpsUri();
            var groupPolicyServerUri = groupPolicies.ServerURL.BuildHttpsUri();
            if (groupPolicyServerUri != null)
            {
                // Only host and port are compared, ignoring case, so URLs that differ just in path
                // pass; an empty options URL never conflicts.
                if (!string.IsNullOrEmpty(options.ServerURL)
                && Uri.Compare(groupPolicyServerUri, optionsServerUri,
                    UriComponents.Host | UriComponents.Port, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    logger.For().Error("Abort connection to server '{ServerURL}' due to conflicts of group policy setting '{ServerURLPolicy}'."
                        , options.ServerURL, groupPolicies.ServerURL);

                    options.Error = localizer["ServerRestricted.Format", groupPolicyServerUri, optionsServerUri];

                    // Link-sourced requests report URIGPOConflict, and command-line ones report
                    // CLIGPOConflict.
                    return options.ParametricType == ParametricType.URI ? ExitCode.URIGPOConflict : ExitCode.CLIGPOConflict;
                }

                logger.For().Debug("Forced to connect to server '{ServerURL}' by group policy setting.", groupPolicies.ServerURL);
                // The policy string is stored, not the built Uri.
                options.ServerURL = groupPolicies.ServerURL;
            }

            return null;
        }
    }
}

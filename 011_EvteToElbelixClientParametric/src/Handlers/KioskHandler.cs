/*
 * Validates and adjusts the parsed options for an unattended kiosk run. It picks the server URL,
 * rejects group policy desktop settings that clash with kiosk mode, and settles the user name,
 * deriving one from the MAC address when none is given. It then clears any entitlement, forces a
 * windowed layout and defaults USB auto-connect to on. A non-null exit code reports a failure, and
 * null means kiosk mode is off or the options were accepted.
 */
using System;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Models;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra;
using Microsoft.Extensions.Localization;
using System.Diagnostics;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class KioskHandler : ParametricHandler<ParametricPreference>
    {
        private readonly IClientService clientService;
        private readonly IGroupPolicies groupPolicies;
        private readonly ILogger logger;

        public KioskHandler(IClientService clientService, IGroupPolicies groupPolicies, ILogger logger) : base()
        {
            this.clientService = clientService;
            this.groupPolicies = groupPolicies;
            this.logger = logger;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options?.Unattended != true)
            {
                return null;
            }

            // Server restriction take precedence
            // Server is mandatory setting in Kiosk mode
            string serverURL = string.IsNullOrEmpty(groupPolicies.ServerURL) ? options?.ServerURL : groupPolicies.ServerURL;
            // serverURL comes from group policy when that is non-empty, else from the options; a
            // null Uri ends the run with InvalidArguments.
            var serverUri = serverURL.BuildHttpsUri();
            if (serverUri == null)
            {
                OutputError(logger, "Could not start client in Kiosk mode without valid server URL specified.");
                return ExitCode.InvalidArguments;
            }

            // Conflicts with Group Policy setting
            if (!string.IsNullOrEmpty(groupPolicies.DesktopName)
                || groupPolicies.DesktopLayout != null && groupPolicies.DesktopLayout != DesktopLayout.Windowed)
            {
                // Reached when policy names a desktop, or sets a layout other than Windowed; &&
                // binds before ||, so a null layout alone never conflicts.
                OutputError(logger, "The desktop or desktopLayout configured in group policy conflicts with Kiosk mode.");
                // When the request came from a link, the conflict is reported as a link policy
                // conflict rather than a command-line one.
                return options.ParametricType == ParametricType.URI ? ExitCode.URIGPOConflict : ExitCode.CLIGPOConflict;
            }

            // The policy user name outranks the options' one; when neither gives a name, a kiosk
            // account built from the MAC address is written into the options.
            string userName = groupPolicies.UserName ?? options?.UserName;
            if (string.IsNullOrEmpty(userName))
            {
                options.UserName = clientService.MacAddress.ToKioskUserAccount();
            }
            else if (!userName.IsValidKioskUsername())
            {
                OutputError(logger, "Could not start client in Kiosk mode with invalid username.");
                return ExitCode.NotAuth;
            }

            // Ignore when desktop entitlement specified without any desktop
            if (!string.IsNullOrEmpty(options.Entitlement))
            {
                // A given entitlement is only warned about and then cleared, so later steps never
                // see it.
                OutputWarning(logger, $"The specified {options.Entitlement} is ignored in Kiosk mode.");
                options.Entitlement = null;
            }

            // Safe against policy because the check above allows only an unset or Windowed policy
            // layout.
            options.DesktopLayout = DesktopLayout.Windowed;

            // Set default true
            if (groupPolicies.AutoConnectUsbOnStartup == null && options != null
                && options.AutoConnectUsbOnStartup == null) options.AutoConnectUsbOnStartup = true;

            // Each USB option becomes true only when neither policy nor the options set it, so an
            // explicit false from either is kept.
            if (groupPolicies.AutoConnectUsbOnInsert == null && options != null
                && options.AutoConnectUsbOnInsert == null) options.AutoConnectUsbOnInsert = true;

            // Logs the chosen URL string, not the built Uri.
            logger.For().Debug("Request to connecting to {serverURL}", serverURL);

            return null;
        }
    }
}

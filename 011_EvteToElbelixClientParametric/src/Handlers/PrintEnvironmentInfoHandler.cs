/*
 * Handles the environment-info option by reading the IP address, MAC address, host name and domain
 * from the client service and writing them to the console. When the option is not true, null is
 * returned and nothing is printed.
 */
using System;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    /// <summary>
    /// Prints machine details to the console and ends the run with OK.
    /// </summary>
    internal class PrintEnvironmentInfoHandler : ParametricHandler<ParametricPreference>
    {
        private IClientService clientService;
        private ILogger logger;

        public PrintEnvironmentInfoHandler(IClientService clientService, ILogger logger)
        {
            this.clientService = clientService;
            this.logger = logger;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options.PrintEnvironmentInfo != true)
            {
                return null;
            }

            var macAddress = clientService.MacAddress;
            if (!string.IsNullOrWhiteSpace(macAddress))
            {
                // The raw MAC is logged before its dashes become colons for display, so 00-1A-2B
                // prints as 00:1A:2B; a blank MAC skips both steps and prints as is.
                logger.LogDebug("Client MAC address:'" + macAddress + "'");
                macAddress = macAddress.Replace('-', ':');
            }

            Console.WriteLine("Environment Information:");
            // The type line is fixed text, not read from the client service.
            Console.WriteLine("Type:\t\tWindows");
            Console.WriteLine("IP Address:\t" + clientService.IpAddress);
            Console.WriteLine("MAC Address:\t" + macAddress);
            Console.WriteLine("Machine Name:\t" + clientService.HostName);
            Console.WriteLine("Machine Domain:\t" + clientService.Domain);

            return ExitCode.OK;
        }
    }

}

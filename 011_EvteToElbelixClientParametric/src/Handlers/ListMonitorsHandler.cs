/*
 * Handles the monitor-listing option, writing one console line per monitor that the monitor
 * service reports.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    /// <summary>
    /// Prints each monitor's bounds and ends the run with OK.
    /// </summary>
    internal class ListMonitorsHandler : ParametricHandler<ParametricPreference>
    {
        private IMonitorService monitorService;

        public ListMonitorsHandler(IMonitorService monitorService)
        {
            this.monitorService = monitorService;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options.ListMonitors != true)
            {
                return null;
            }

            foreach (var monitor in monitorService.AllMonitors)
            {
                // Index is shown one-based: Index 0 with bounds 0,0 to 1920,1080 prints "1: (0, 0,
                // 1920, 1080)".
                Console.WriteLine($"{monitor.Index + 1}: " +
                    $"({monitor.Bounds.Left}, {monitor.Bounds.Top}, {monitor.Bounds.Right}, {monitor.Bounds.Bottom})");
            }

            return ExitCode.OK;
        }
    }
}

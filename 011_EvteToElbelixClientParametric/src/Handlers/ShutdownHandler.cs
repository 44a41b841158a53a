/*
 * Handles the shutdown option. During startup it broadcasts the start arguments through the
 * process identity; otherwise it publishes a ShutdownEvent on the event aggregator. Either way the
 * run ends with OK.
 */
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class ShutdownHandler : ParametricHandler<ParametricPreference>
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IProcessIdentity processIdentity;

        public ShutdownHandler(IEventAggregator eventAggregator, IProcessIdentity processIdentity) : base()
        {
            this.eventAggregator = eventAggregator;
            this.processIdentity = processIdentity;
        }

        private protected override ExitCode? Handle(ParametricPreference options)
        {
            if (options.Shutdown != true)
            {
                return null;
            }

            // IsStartup picks the channel: a starting process passes its arguments on instead of
            // publishing an in-process event.
            if (options.IsStartup)
            {
                processIdentity.BroadcastMessage(options.StartArgs);
            }
            else
            {
                eventAggregator.GetEvent<ShutdownEvent>().Publish();
            }

            return ExitCode.OK;
        }
    }
}

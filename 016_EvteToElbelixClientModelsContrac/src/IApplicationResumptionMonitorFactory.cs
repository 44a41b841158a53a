/*
 * Declares a factory contract that builds a resumption monitor for one server.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IApplicationResumptionMonitorFactory
    {
        IApplicationResumptionMonitor Create(IServer server);
    }
}

/*
 * Wraps one RemoteProtocol value for display as a choice.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IRemoteProtocolView
    {
        RemoteProtocol Protocol { get; }
    }
}

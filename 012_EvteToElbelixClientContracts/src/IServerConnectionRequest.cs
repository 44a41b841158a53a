/*
 * Pairs a target Uri with the parameters carried by a connection request.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IServerConnectionRequest
    {
        Uri Uri { get; }
        IParameters Parameters { get; }
    }
}

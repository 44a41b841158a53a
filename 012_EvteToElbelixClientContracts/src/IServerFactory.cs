/*
 * Produces an IServer from either a Uri or a plain name.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IServerFactory
    {
        IServer Create(Uri uri);
        IServer Create(string name);
    }
}

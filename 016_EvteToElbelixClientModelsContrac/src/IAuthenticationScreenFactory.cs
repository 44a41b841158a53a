/*
 * Declares a factory that combines a server and an SDK authentication object into an
 * authentication screen.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public interface IAuthenticationScreenFactory
    {
        IAuthenticationScreen CreateScreen(IServer server, IElbelixAuthentication authentication);
    }
}

using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the user must authenticate, this signals server to authenticate after waiting on all session disconnects.
    /// </summary>
    public class ServerAuthenticateEvent: PubSubEvent<IAuthenticationScreen>
    {
    }
}

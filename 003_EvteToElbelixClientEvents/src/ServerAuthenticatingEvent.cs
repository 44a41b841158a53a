using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that authentication is taking place.
    /// </summary>
    public class ServerAuthenticatingEvent : PubSubEvent<ServerAuthenticatingEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the ServerAuthenticatingEvent
    /// </summary>
    public class ServerAuthenticatingEventArgs
    {
        /// <summary>
        /// The server being authenticated.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// The endpoint that is being used for this authentication.
        /// </summary>
        public IAuthenticationEndpoint AuthenticationEndpoint { get; set; }
    }

}

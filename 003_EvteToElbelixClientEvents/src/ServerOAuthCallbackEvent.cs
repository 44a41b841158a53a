using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that the browser has been redirected with an OAuth code and the server should use the code to authenticate.
    /// </summary>
    public class ServerOAuthCallbackEvent : PubSubEvent<ServerOAuthCallbackEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the ServerOAuthCallbackEvent
    /// </summary>
    public class ServerOAuthCallbackEventArgs
    {
        /// <summary>
        /// The server that should use the OAuth code to authenticate.
        /// </summary>
        public IServer Server { get; set; }
        /// <summary>
        /// Code, Domain and RedirectUri are taken from the browser redirect.
        /// </summary>
        public String Code { get; set; }
        public String Domain { get; set; }
        public String RedirectUri { get; set; }
        /// <summary>
        /// Version is carried alongside the redirect data.
        /// </summary>
        public Int32 Version { get; set; }
    }
}

using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that we need to show an error choice and log out the user. 
    /// </summary>
    public class ShowErrorAndLogoffServerEvent : PubSubEvent<ShowErrorAndLogoffServerEventArgs>
    {
    }



    /// <summary>
    /// The event argument object of the ShowErrorAndLogoffServerEvent
    /// </summary>
    public class ShowErrorAndLogoffServerEventArgs
    {
        /// <summary>
        /// The server to log off, and the error text to show to the user.
        /// </summary>
        public IServer Server { get; set; }
        public String ErrorMessage { get; set; }
    }
}

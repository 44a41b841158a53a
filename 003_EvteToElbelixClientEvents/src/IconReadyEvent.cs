/*
 * Prism event that carries an IconReadyEventArgs object, which pairs a server with an icon path
 * string.
 */
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    public class IconReadyEvent : PubSubEvent<IconReadyEventArgs>
    {        
    }

    public class IconReadyEventArgs
    {
        public IServer Server { get; set; }
        public string IconPath { get; set; }
    }
}

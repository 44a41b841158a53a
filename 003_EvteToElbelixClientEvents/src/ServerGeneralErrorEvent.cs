using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that there is a general error with a server.
    /// </summary>
    public class ServerGeneralErrorEvent : PubSubEvent<ServerGeneralErrorEventArgs>, IHookableEvent<ServerGeneralErrorEventArgs>
    {
        /// <summary>
        /// Returns true if at least one registered hook handled the error. Publishing is separate,
        /// so callers decide whether to publish afterwards.
        /// </summary>
        public bool Hook(ServerGeneralErrorEventArgs args)
        {
            return hooks.Hook(args);
        }

        public IEventHookToken RegisterHook(Func<ServerGeneralErrorEventArgs, bool> hook)
        {
            return hooks.Register(hook);
        }

        public void UnregisterHook(Func<ServerGeneralErrorEventArgs, bool> hook)
        {
            hooks.Unregister(hook);
        }

        /// <summary>
        /// One hook list for each event instance, created with the event, so hooks live as long as
        /// this event object.
        /// </summary>
        private EventHook<ServerGeneralErrorEventArgs> hooks = new EventHook<ServerGeneralErrorEventArgs>();
    }


    /// <summary>
    /// The event argument object of the ServerGeneralErrorEvent
    /// </summary>
    public class ServerGeneralErrorEventArgs
    {
        public IServer Server { get; set; }

        /// <summary>
        /// Kind is the error category, kept apart from the message text.
        /// </summary>
        public ErrorTypes Kind { get; set; }

        public String Message { get; set; }

        /// <summary>
        /// Null when the error carries no exit code.
        /// </summary>
        public ExitCode? ExitCode { get; set; }
    }

}

using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate the percentage of the progress of an auto update action
    /// </summary>
    public class AutoUpdateProgressEvent : PubSubEvent<AutoUpdateProgressEventArgs>
    {
    }
    public class AutoUpdateProgressEventArgs
    {
        /// <summary>
        /// The update action that the percentage below refers to.
        /// </summary>
        public AutoUpdateAction Action;
        /// <summary>
        /// Progress of that action, given as a percentage.
        /// </summary>
        public int Percent;
    }
}

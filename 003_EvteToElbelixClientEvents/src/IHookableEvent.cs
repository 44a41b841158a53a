using System;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// An event that lets handlers be registered and unregistered as hooks.
    /// </summary>
    public interface IHookableEvent<T>
    {
        /// <summary>
        /// A hook returns true when it has handled the argument. It may return null when the same
        /// hook is already registered.
        /// </summary>
        IEventHookToken RegisterHook(Func<T, bool> hook);

        void UnregisterHook(Func<T, bool> hook);
    }
}

using System;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// Returned when a hook is registered; disposing it unregisters that hook.
    /// </summary>
    public interface IEventHookToken : IDisposable
    {
    }
}

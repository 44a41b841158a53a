namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// One SDK event. Callers subscribe with Handler += / -=; the SDK wrappers raise it.
    /// </summary>
    public sealed class ElbelixEventT<T>
    {
        public event ElbelixEventHandler<T> Handler;

        /// <summary>
        /// Creates the event the first time it is asked for and stores it in the caller's field.
        /// </summary>
        public static ElbelixEventT<T> GetEvent(ref ElbelixEventT<T> field)
        {
            System.Threading.Interlocked.CompareExchange(ref field, new ElbelixEventT<T>(), null);
            return field;
        }

        // Non-public on purpose: 009's CallRaise finds it by reflection as a non-public instance method.
        internal void Raise(T args)
        {
            Handler?.Invoke(args);
        }
    }
}

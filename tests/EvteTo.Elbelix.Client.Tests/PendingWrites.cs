using System.Threading;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// Counts the async void operations started under it, so that a test can wait until the file
    /// writes that the preference setters leave running have landed.
    /// </summary>
    public class PendingWrites : SynchronizationContext
    {
        private int count;

        public override void OperationStarted() => Interlocked.Increment(ref count);

        public override void OperationCompleted() => Interlocked.Decrement(ref count);

        public bool WaitForIdle() => SpinWait.SpinUntil(() => Volatile.Read(ref count) == 0, 10000);
    }
}

using System.Collections.Concurrent;
using System.Threading;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// Counts the async void operations started under it, so that a test can wait until the file
    /// writes that the preference setters leave running have landed. Work that the SDK posts to it
    /// (events of the remote display, which a UI thread runs after the current call) waits until
    /// the test runs it (RunPosted); other work goes to the thread pool, as by default.
    /// </summary>
    public class PendingWrites : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback Work, object State)> posted = new();
        private int count;

        public override void OperationStarted() => Interlocked.Increment(ref count);

        public override void OperationCompleted() => Interlocked.Decrement(ref count);

        public override void Post(SendOrPostCallback d, object state)
        {
            if (d.Method.DeclaringType?.Assembly == typeof(SDK.ElbelixClient).Assembly)
                posted.Enqueue((d, state));
            else
                base.Post(d, state);
        }

        /// <summary>Runs the work posted so far, and what that posts, on the calling thread.</summary>
        public void RunPosted()
        {
            while (posted.TryDequeue(out var item))
                item.Work(item.State);
        }

        public bool WaitForIdle() => SpinWait.SpinUntil(() =>
        {
            RunPosted();
            return Volatile.Read(ref count) == 0;
        }, 10000);
    }
}

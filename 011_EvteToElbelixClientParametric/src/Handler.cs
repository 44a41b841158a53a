/*
 * Runs options through a singly linked chain of handlers and stops at the first one whose Handle
 * returns true. Then links a successor and returns it, so calls can be strung forward; Follow
 * makes this handler the leader's successor and returns the leader.
 */
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// This class is Chain of responsibility Handler
    /// </summary>
    internal abstract class Handler<T>
    {
        private Handler<T> then;

        public Handler<T> Then(Handler<T> then)
        {
            this.then = then;
            return then;
        }

        public Handler<T> Follow(Handler<T> leader)
        {
            leader.then = this;
            return leader;
        }

        /// <summary>
        /// Returns true if any handler in the chain consumed the options, and false when every
        /// Handle returned false; selfSender is passed along unchanged.
        /// </summary>
        public bool Invoke(T options, bool selfSender)
        {
            if (!Handle(options, selfSender))
            {
                if (then == null)
                {
                    return false;
                }

                return then.Invoke(options, selfSender);
            }
            return true; // dont need to pass to next
        }

        private protected abstract bool Handle(T options, bool selfSender);

        protected void OutputError(ILogger logger, string error)
        {
            System.Console.WriteLine(error);
            logger.LogError(error);
        }

        protected void OutputWarning(ILogger logger, string warning)
        {
            System.Console.WriteLine(warning);
            logger.LogWarning(warning);
        }
    }
}

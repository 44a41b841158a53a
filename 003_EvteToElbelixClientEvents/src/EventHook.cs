/*
 * Keeps an ordered list of boolean callbacks for an event: Register adds one and returns a
 * disposable token that removes it, and Hook runs each callback and reports whether any returned
 * true.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

namespace EvteTo.Elbelix.Client.Events
{
    internal class EventHook<T>
    {
        public bool Hook(T args)
        {
            bool handled = false;
            if (hooks == null)
            {
                return handled;
            }
            // Runs over a snapshot so that a hook which unregisters itself mid-run doesn't break
            // the loop; later hooks still run after one returns true.
            foreach (var hook in new List<Func<T, bool>>(hooks))
            {
                if (hook(args))
                {
                    handled = true;
                }
            }
            return handled;
        }

        public IEventHookToken Register(Func<T,bool> hook)
        {
            if (hooks == null)
            {
                hooks = new LinkedList<Func<T, bool>>();
            }
            // A delegate already in the list isn't added twice, and the caller gets null instead
            // of a token.
            if(!hooks.Contains(hook))
            {
                hooks.AddLast(hook);
                return new EventHookToken(() => hooks.Remove(hook));
            }
            return null;
        }

        public void Unregister(Func<T, bool> hook)
        {
            if(hooks != null && hooks.Contains(hook))
            {
                hooks.Remove(hook);
            }
        }

        private LinkedList<Func<T, bool>> hooks;
    }

    internal class EventHookToken : IEventHookToken
    {
        public EventHookToken(Action unregisteration)
        {
            this.unregisteration = unregisteration;
        }
        public void Dispose()
        {
            // Clearing the action makes a second Dispose do nothing.
            unregisteration?.Invoke();
            unregisteration = null;
        }

        private Action unregisteration;
    }
}

/*
 * Checks the hook chain of ServerGeneralErrorEvent: hooks registered on the event see each error,
 * and a subscriber wired as the application wires it drops any error that Hook reports as
 * consumed. It also covers registering the same delegate twice, disposing a token twice, and a
 * hook that disposes its own token while it runs.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Events;
using Prism.Events;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    public class EventsTests
    {
        [Fact]
        public void ServerErrorThatAHookConsumesIsNotDeliveredToTheSubscriber()
        {
            var errors = new EventAggregator().GetEvent<ServerGeneralErrorEvent>();
            // With no hook registered, Hook reports false, so nothing is consumed.
            Assert.False(errors.Hook(new ServerGeneralErrorEventArgs { Message = "before any hook" }));

            var delivered = new List<string>();
            // As the application joins them: an error that a hook consumes goes no further.
            errors.Subscribe(args =>
            {
                // Hook is true when some hook returned true: claim does so for "mine", which
                // therefore never reaches delivered.
                if (!errors.Hook(args))
                {
                    delivered.Add(args.Message);
                }
            }, ThreadOption.PublisherThread, true);
            var seen = new List<string>();
            Func<ServerGeneralErrorEventArgs, bool> claim = args =>
            {
                seen.Add("claim:" + args.Message);
                return args.Message == "mine";
            };
            Func<ServerGeneralErrorEventArgs, bool> observe = args =>
            {
                seen.Add("observe:" + args.Message);
                return false;
            };
            var token = errors.RegisterHook(claim);
            errors.RegisterHook(observe);
            // The same delegate registered again gives null, not a second token, so claim still
            // runs only once per error.
            Assert.Null(errors.RegisterHook(claim));

            errors.Publish(new ServerGeneralErrorEventArgs { Message = "mine" });
            errors.Publish(new ServerGeneralErrorEventArgs { Message = "other" });
            Assert.Equal(new[] { "other" }, delivered);
            // Every hook sees each error, even after one has consumed it.
            Assert.Equal(new[] { "claim:mine", "observe:mine", "claim:other", "observe:other" }, seen);

            // A second Dispose of the same token has no effect; after the first, claim no longer
            // runs, so the next "mine" is delivered.
            token.Dispose();
            token.Dispose();
            errors.Publish(new ServerGeneralErrorEventArgs { Message = "mine" });
            Assert.Equal(new[] { "other", "mine" }, delivered);

            // A one-shot hook may release itself while an error is handed round.
            IEventHookToken once = null;
            // once is assigned before anything is published, so the lambda sees its own token;
            // disposing it mid-publish must not stop "again" or "last" from being delivered.
            once = errors.RegisterHook(args => { once.Dispose(); return false; });
            errors.Publish(new ServerGeneralErrorEventArgs { Message = "again" });
            errors.Publish(new ServerGeneralErrorEventArgs { Message = "last" });
            Assert.Equal(new[] { "other", "mine", "again", "last" }, delivered);
        }
    }
}

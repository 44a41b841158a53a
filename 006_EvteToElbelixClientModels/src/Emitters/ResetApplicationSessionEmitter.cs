/*
 * Defers an application-session reset until the next EntitlementLoadedEvent arrives.
 * ResetApplicationSessions subscribes PerformReset on the UI thread, and PerformReset removes that
 * subscription, publishes ResetApplicationsEvent with the server, resets each meaningful
 * application session by id, disconnects every multi-launch session and clears IsInProcess.
 */
namespace EvteTo.Elbelix.Client.Models.Emitters
{
    using System.Linq;
    using Prism.Events;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Events;

    internal class ResetApplicationSessionEmitter
    {
        private IEventAggregator eventAggregator;
        private SubscriptionToken subscriptionToken;
        public bool IsInProcess = false;

        public ResetApplicationSessionEmitter(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }
        public void ResetApplicationSessions()
        {
            this.subscriptionToken = this.eventAggregator.GetEvent<EntitlementLoadedEvent>().Subscribe(this.PerformReset, ThreadOption.UIThread);
        }

        private void PerformReset(IServer server)
        {
            // Unsubscribing first makes the handler fire once per ResetApplicationSessions call
            // rather than on every later entitlement load.
            this.eventAggregator.GetEvent<EntitlementLoadedEvent>().Unsubscribe(this.subscriptionToken);

            this.eventAggregator.GetEvent<ResetApplicationsEvent>().Publish(server);

            foreach (var session in server.MeaningfulApplicationSessions)
            {
                server.ResetAppSession(session.Id);
            }

            // The sessions are copied into a list first, so the loop walks a snapshot even if
            // Disconnect changes the server's collection.
            var multiLaunchSessions = server.MultiLaunchSessions.ToList();
            foreach (var session in multiLaunchSessions)
            {
                session.Disconnect();
            }
            this.IsInProcess = false;
        }
    }
}

namespace EvteTo.Elbelix.Client.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Infra;
    using Microsoft.Extensions.Logging;
    using Prism.Events;

    /// <summary>
    /// Reconnects the disconnected application sessions of a server after sign-in. With the
    /// Always behavior resumption starts once the entitlements are loaded; with Ask it waits for
    /// the user (the prompt) or for an application session to connect; with Never it does not run.
    /// Sessions are reconnected one per ReconnectToAppSession call, in entitlement order.
    /// </summary>
    public class ApplicationResumptionMonitor : IApplicationResumptionMonitor, IDisposable
    {
        private readonly ILogger logger;
        private readonly IEventAggregator eventAggregator;
        private readonly IServer server;
        private AppResumptionStatus status = AppResumptionStatus.Init;
        private IList<IEntitlement> pendingItems;

        public ApplicationResumptionMonitor(ILogger logger, IEventAggregator eventAggregator, IServer server)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
            this.server = server;
        }

        public void AuthDone()
        {
            switch (server.AppReconnectBehavior)
            {
                case ApplicationReconnectBehavior.Always:
                    status = AppResumptionStatus.ToDo;
                    break;
                case ApplicationReconnectBehavior.Never:
                    status = AppResumptionStatus.Done;
                    break;
                default:
                    status = AppResumptionStatus.Init;
                    break;
            }
            logger.For().Debug("Application resumption on '{ServerUri}' after sign-in: {Status}.", server.Uri, status);
        }

        public void StartAppResumption()
        {
            if (status == AppResumptionStatus.Done)
            {
                return;
            }
            logger.For().Debug("Application resumption on '{ServerUri}' started.", server.Uri);
            status = AppResumptionStatus.Ready;
            server.ProcessEntitlementRequest();
        }

        public void EntitlementsLoaded()
        {
            if (status == AppResumptionStatus.ToDo)
            {
                status = AppResumptionStatus.Ready;
            }
        }

        public void CacnelAppResumption()
        {
            logger.For().Debug("Application resumption on '{ServerUri}' cancelled.", server.Uri);
            status = AppResumptionStatus.Done;
            pendingItems = null;
        }

        public bool ReconnectToAppSession()
        {
            if (status != AppResumptionStatus.Ready)
            {
                return false;
            }

            // The list is built once per resumption, so a session is reconnected at most once.
            pendingItems ??= DisconnectedAppSessions().ToList();
            while (pendingItems.Count > 0)
            {
                var item = pendingItems[0];
                pendingItems.RemoveAt(0);
                logger.For().Info("Reconnect to application session '{Id}' on '{ServerUri}'.", item.Id, server.Uri);
                if (server.Launch(item))
                {
                    return true;
                }
            }

            status = AppResumptionStatus.Done;
            pendingItems = null;
            return false;
        }

        /// <summary>
        /// Asked (with the Ask behavior) while resumption has not started and there are
        /// disconnected application sessions to resume.
        /// </summary>
        public bool ShouldShowResumptionPrompt()
        {
            return status == AppResumptionStatus.Init
                && server.AppReconnectBehavior == ApplicationReconnectBehavior.Ask
                && DisconnectedAppSessions().Any();
        }

        public void Dispose()
        {
            CacnelAppResumption();
        }

        private IEnumerable<IEntitlement> DisconnectedAppSessions()
        {
            return server.GetEntitlements()?.Where(item => item.IsApplicationSession
                && item.ConnectionState == EntitlementConnectionState.Disconnected) ?? Enumerable.Empty<IEntitlement>();
        }
    }
}

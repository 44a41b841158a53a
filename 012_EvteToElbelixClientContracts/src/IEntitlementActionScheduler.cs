/*
 * Disposable scheduler for entitlement actions with start, stop, process, request, and cancel-all
 * that takes an optional re-authentication flag.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IEntitlementActionScheduler : IDisposable {
      void Start();
      void Stop();
      void Process();
      void RequestAction(IEntitlementAction action);
      void CancelAll(bool isReAuthentication = false);
   }
}

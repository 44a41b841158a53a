/*
 * Callbacks that mark sign-in and entitlement-load progress, plus start, cancel and two yes/no
 * queries for resuming application sessions.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IApplicationResumptionMonitor {
      void AuthDone();
      void StartAppResumption();
      void EntitlementsLoaded();
      void CacnelAppResumption();
      bool ReconnectToAppSession();
      bool ShouldShowResumptionPrompt();
   }
}

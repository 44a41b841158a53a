/*
 * Methods cover an update lifecycle from Startup, with an optional update URL, through check,
 * download, install or abort, to Shutdown.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IAutoUpdateService {
      bool AutoCheckForUpdate { get; }
      bool AutoUpdateMessagePopUp { get; }
      INewVersionInfo NewVersion { get; }
      void Startup(string updateUrl = null);
      void Shutdown();
      void CheckForUpdates();
      void Download();
      void Install();
      void Abort();
      string GetFormattedVersion();
   }
}

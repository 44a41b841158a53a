/*
 * Read-only install status: an id, the installed version and an up-to-date flag.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IInstallationInfo {
      bool UpToDate { get; }

      string Id { get; }

      string InstalledVersion { get; }
   }
}

/*
 * Turns argument arrays into an IParametricPreference, optionally marked as startup arguments, and
 * reports URI or CLI origin and launch flags.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IParametricLauncher {
      IParametricPreference Invoke(string[] args, bool isStartupArgs);
      IParametricPreference Invoke(string[] args);
      bool IsFromURI { get; }
      bool IsFromCLI { get; }
      bool IsLaunchMinimized { get; }
      bool IsUnattended { get; }
   }
}

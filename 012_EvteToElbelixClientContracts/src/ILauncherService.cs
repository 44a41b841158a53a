/*
 * Single-method service that launches from one command string.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface ILauncherService {
      void Launch(string cmd);
   }
}

/*
 * Read-only name and icon string for a running application.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IRunningApplication {
      string Name { get; }
      string Icon { get; }
   }
}

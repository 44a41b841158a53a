/*
 * Processes a parametric preference and returns an ExitCode or null.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IParametricPipeline {
      ExitCode? Invoke(IParametricPreference parametricPreference);
   }
}

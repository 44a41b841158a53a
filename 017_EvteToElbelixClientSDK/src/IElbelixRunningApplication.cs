/*
 * Defines a read-only contract exposing string Name and Icon properties.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixRunningApplication
   {
      string Name { get; }
      string Icon { get; }
   }
}

/*
 * Single-method continuation whose Proceed reports success as a bool.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface ISecondaryConnection {
      bool Proceed();
   }
}

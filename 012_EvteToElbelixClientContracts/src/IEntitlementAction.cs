/*
 * An action named by an entitlement that runs against a server and returns a bool.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IEntitlementAction {
      string Entitlement { get; }
      bool Execute(IServer server);
   }
}

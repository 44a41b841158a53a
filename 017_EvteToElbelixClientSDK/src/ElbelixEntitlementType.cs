/*
 * Entitlement kinds, Desktop 0 and Application 1, as passed to IElbelixServer.RequireEntitlement.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixEntitlementType
   {
      Desktop,
      Application
   }
}

/*
 * USB session states with explicit values: Initializing 0, Ready 1, NotAvailable 2 and Disabled 3.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixUsbSessionState
   {
      Initializing = 0,
      Ready = 1,
      NotAvailable = 2,
      Disabled = 3
   }
}

/*
 * USB device states with implicit values from Unshared 0 through UsedByFolderRedirection 6;
 * Unshared is the default.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixUsbDeviceState
   {
      Unshared,
      Shared,
      Sharing,
      Unsharing,
      UsedByAnotherSession,
      UsedByAnotherProcess,
      UsedByFolderRedirection
   }
}

/*
 * Auto-update stages with implicit values: Downloading 0 through Installing 3, then UnknownAction
 * 4.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixAutoUpdateAction
   {
      Downloading,
      Verifying,
      Extracting,
      Installing,
      UnknownAction
   }
}

/*
 * File copy-paste results, with GeneralError at 1 as the only member, so 0 has no name.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixFileCopyPasteResult
   {
      GeneralError = 1
   }
}

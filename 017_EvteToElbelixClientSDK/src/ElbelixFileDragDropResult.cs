/*
 * File drag-and-drop outcomes numbered 1 to 3, starting with Success; 0 is not a named result.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixFileDragDropResult
   {
      Success = 1,
      Cancelled,
      GeneralError
   }
}

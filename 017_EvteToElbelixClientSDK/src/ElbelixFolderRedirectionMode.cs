/*
 * Folder redirection modes: Normal at 0, which is also the default, and ForcedByAgent at 1.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixFolderRedirectionMode
   {
      Normal = 0,
      ForcedByAgent
   }
}

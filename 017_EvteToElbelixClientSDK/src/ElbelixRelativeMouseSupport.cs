/*
 * Relative mouse support status: Unknown 0, which is the default, Supported 1 and Unsupported 2.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixRelativeMouseSupport
   {
      Unknown,
      Supported,
      Unsupported
   }
}

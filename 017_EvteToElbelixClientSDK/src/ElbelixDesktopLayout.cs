/*
 * Desktop layout choices numbered 1 to 5, so an unset value of 0 matches none of them.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixDesktopLayout
   {
      MultiMonitor = 1,
      Fullscreen,
      WindowLarge,
      WindowSmall,
      Windowed
   }
}

/*
 * Shortcut locations None 0, StartMenu 1 and Desktop 2, as passed to
 * IElbelixEntitlement.CreateShortcuts.
 */
using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixShortcutLocation
   {
      None,
      StartMenu,
      Desktop
   }
}

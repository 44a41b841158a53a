/*
 * Lists four multi-session modes for an application, valued 0 through 3, from Disabled to
 * EnabledEnforced.
 */
using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixAppMultiSessionMode
   {
      Disabled,
      DefaultOff,
      DefaultOn,
      EnabledEnforced
   }
}

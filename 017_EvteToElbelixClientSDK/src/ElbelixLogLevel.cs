/*
 * Log levels in ascending order from Verb 0 to Fatal 6, so levels can be compared numerically.
 */
using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixLogLevel
   {
      Verb,
      Trace,
      Debug,
      Info,
      Warn,
      Error,
      Fatal
   }
}

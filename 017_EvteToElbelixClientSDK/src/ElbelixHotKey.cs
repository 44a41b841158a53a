/*
 * Pairs a key value with a modifier value as two public unsigned 32-bit fields, both zero by
 * default.
 */
using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
   public struct ElbelixHotKey
   {
      public uint key;
      public uint modifier;
   }
}

/*
 * Three audio output selections with fixed values: Default 0, All 1 and Custom 2.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixAudioOutDeviceSelectOption
   {
      Default = 0,
      All = 1,
      Custom = 2
   }
}

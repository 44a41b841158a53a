/*
 * Protocols with distinct bit values, PCoIP 1, Blast 2 and RDP 4, while Unknown takes 0.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixProtocol
   {
      Unknown,
      PCoIP = 1,
      Blast = 2,
      RDP = 4
   }
}

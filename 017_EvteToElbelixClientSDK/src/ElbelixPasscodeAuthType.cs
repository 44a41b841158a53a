/*
 * Passcode authentication kinds with implicit values: RSA_SECURID 0 and RADIUS 1.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixPasscodeAuthType
   {
      RSA_SECURID,
      RADIUS
   }
}

/*
 * Certificate states Untrusted 1, Intermediate 2 and Trusted 3, as returned by
 * IElbelixServer.GetCertificateState; 0 has no name.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixCertificateState
   {
      Untrusted = 1,
      Intermediate,
      Trusted
   }
}

/*
 * Certificate error kinds for IElbelixCertificateError.ErrorCode, where FataError is 0 and
 * therefore the default value.
 */
namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixCertificateErrorCode
   {
      FataError,
      SelfSigned,
      TunnelCertMismatch,
      TunnelThumbPrintIsEmpty
   }
}

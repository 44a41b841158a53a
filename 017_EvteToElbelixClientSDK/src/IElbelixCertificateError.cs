/*
 * Certificate failure details: the error code, a message, the certificates, the URL and the
 * ElbelixConnection involved.
 */
using System.Security.Cryptography.X509Certificates;

namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixCertificateError
   {
      ElbelixCertificateErrorCode ErrorCode { get; }
      string ErrorMessage { get; }
      X509Certificate2Collection Certificates { get; }
      string Url { get; }
      ElbelixConnection Connection { get; }
   }
}

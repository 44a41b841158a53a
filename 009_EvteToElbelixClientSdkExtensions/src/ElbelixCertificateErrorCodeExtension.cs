/*
 * Translates SDK certificate error codes into the peer-certificate error codes the client
 * contracts use.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixCertificateErrorCodeExtension
    {
        public static PeerCertificateErrorCode ToPeerCertificateErrorCode(
            this ElbelixCertificateErrorCode elbelixCertErrorCode)
        {
            // Two names change: FataError becomes ServerCertError and SelfSigned becomes
            // WarnButProceed. The two tunnel codes keep their names, and any other code yields
            // None.
            return elbelixCertErrorCode switch
            {
                ElbelixCertificateErrorCode.FataError => PeerCertificateErrorCode.ServerCertError,
                ElbelixCertificateErrorCode.SelfSigned => PeerCertificateErrorCode.WarnButProceed,
                ElbelixCertificateErrorCode.TunnelCertMismatch => PeerCertificateErrorCode.TunnelCertMismatch,
                ElbelixCertificateErrorCode.TunnelThumbPrintIsEmpty => PeerCertificateErrorCode.TunnelThumbPrintIsEmpty,
                _ => PeerCertificateErrorCode.None
            };
        }
    }
}

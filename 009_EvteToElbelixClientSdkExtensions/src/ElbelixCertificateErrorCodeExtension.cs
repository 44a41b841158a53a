using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixCertificateErrorCodeExtension
    {
        public static PeerCertificateErrorCode ToPeerCertificateErrorCode(
            this ElbelixCertificateErrorCode elbelixCertErrorCode)
        {
            return elbelixCertErrorCode switch
            {
                ElbelixCertificateErrorCode.None => PeerCertificateErrorCode.UntrustedRoot,
                ElbelixCertificateErrorCode.InvalidName => PeerCertificateErrorCode.InvalidName,
                ElbelixCertificateErrorCode.NotYetValid => PeerCertificateErrorCode.NotYetValid,
                ElbelixCertificateErrorCode.Expired => PeerCertificateErrorCode.Expired,
                ElbelixCertificateErrorCode.Unknown => PeerCertificateErrorCode.Unknown,
                _ => PeerCertificateErrorCode.None
            };
        }
    }
}

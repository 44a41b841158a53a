using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class CertificateStateExtensions
    {
        public static CertificateState ToCertificateState(this ElbelixCertificateState elbelixCertificateState)
        {
            return elbelixCertificateState switch
            {
                ElbelixCertificateState.Valid => CertificateState.Valid,
                ElbelixCertificateState.Invalid => CertificateState.Invalid,
                ElbelixCertificateState.OverridenByUser => CertificateState.OverridenByUser,
                _ => CertificateState.Valid
            };
        }

        public static ElbelixCertificateState ToSdkCertificateState(this CertificateState certificateState)
        {
            return certificateState switch
            {
                CertificateState.Valid => ElbelixCertificateState.Valid,
                CertificateState.Invalid => ElbelixCertificateState.Invalid,
                CertificateState.OverridenByUser => ElbelixCertificateState.OverridenByUser,
                _ => ElbelixCertificateState.Valid
            };
        }
    }
}

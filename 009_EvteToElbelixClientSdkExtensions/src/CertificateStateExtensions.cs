/*
 * Converts server certificate trust states between the SDK and contract enums in both directions.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class CertificateStateExtensions
    {
        public static CertificateState ToCertificateState(this ElbelixCertificateState elbelixCertificateState)
        {
            // Trusted, Untrusted and Intermediate map by name; any other SDK value is reported as
            // Trusted, not as Untrusted.
            return elbelixCertificateState switch
            {
                ElbelixCertificateState.Trusted => CertificateState.Trusted,
                ElbelixCertificateState.Untrusted => CertificateState.Untrusted,
                ElbelixCertificateState.Intermediate => CertificateState.Intermediate,
                _ => CertificateState.Trusted
            };
        }

        public static ElbelixCertificateState ToSdkCertificateState(this CertificateState certificateState)
        {
            // The reverse direction keeps the same Trusted fallback, so the three named states
            // round-trip unchanged.
            return certificateState switch
            {
                CertificateState.Trusted => ElbelixCertificateState.Trusted,
                CertificateState.Untrusted => ElbelixCertificateState.Untrusted,
                CertificateState.Intermediate => ElbelixCertificateState.Intermediate,
                _ => ElbelixCertificateState.Trusted
            };
        }
    }
}

/*
 * Maps certificate verification settings across the SDK boundary: the general verify mode in both
 * directions, and the protocol connection check mode toward the SDK only.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class CertificateVerifyModeExtensions
    {
        public static CertificateVerifyMode ToCertificateVerifyMode(
            this ElbelixCertificateMode certificateMode)
        {
            // Names differ across the boundary: the SDK's Secure corresponds to the contract's
            // Valid. Insecure and Warn keep their names, and anything unmatched becomes Warn.
            return certificateMode switch
            {
                ElbelixCertificateMode.Insecure => CertificateVerifyMode.Insecure,
                ElbelixCertificateMode.Warn => CertificateVerifyMode.Warn,
                ElbelixCertificateMode.Secure => CertificateVerifyMode.Valid,
                _ => CertificateVerifyMode.Warn
            };
        }

        public static ElbelixCertificateMode ToSdkCertificateMode(this CertificateVerifyMode verifyMode)
        {
            // Valid maps back to Secure, so Insecure, Warn and Valid all survive a round trip;
            // unmatched values again fall back to Warn.
            return verifyMode switch
            {
                CertificateVerifyMode.Insecure => ElbelixCertificateMode.Insecure,
                CertificateVerifyMode.Warn => ElbelixCertificateMode.Warn,
                CertificateVerifyMode.Valid => ElbelixCertificateMode.Secure,
                _ => ElbelixCertificateMode.Warn
            };
        }

        public static ElbelixProtocolCertificateMode ToSdkProtocolCertMode(
            this ProtocolConnectionCertCheckMode verifyMode)
        {
            // Each of the four check modes maps to the SDK member of the same name; any other
            // value selects Thumbprint_or_PKI.
            return verifyMode switch
            {
                ProtocolConnectionCertCheckMode.Thumbprint => ElbelixProtocolCertificateMode.Thumbprint,
                ProtocolConnectionCertCheckMode.Thumbprint_or_PKI => ElbelixProtocolCertificateMode.Thumbprint_or_PKI,
                ProtocolConnectionCertCheckMode.Thumbprint_and_PKI => ElbelixProtocolCertificateMode.Thumbprint_and_PKI,
                ProtocolConnectionCertCheckMode.PKI =>
                    ElbelixProtocolCertificateMode.PKI,
                _ => ElbelixProtocolCertificateMode.Thumbprint_or_PKI
            };
        }
    }
}

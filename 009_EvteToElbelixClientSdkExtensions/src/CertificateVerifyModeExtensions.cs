using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class CertificateVerifyModeExtensions
    {
        public static CertificateVerifyMode ToCertificateVerifyMode(
            this ElbelixCertificateMode certificateMode)
        {
            return certificateMode switch
            {
                ElbelixCertificateMode.NeverConnect => CertificateVerifyMode.NoSecureConnection,
                ElbelixCertificateMode.WarnUser => CertificateVerifyMode.WarnUser,
                ElbelixCertificateMode.NeverConnectUntrustedServer => CertificateVerifyMode.FullSecurity,
                _ => CertificateVerifyMode.WarnUser
            };
        }

        public static ElbelixCertificateMode ToSdkCertificateMode(this CertificateVerifyMode verifyMode)
        {
            return verifyMode switch
            {
                CertificateVerifyMode.NoSecureConnection => ElbelixCertificateMode.NeverConnect,
                CertificateVerifyMode.WarnUser => ElbelixCertificateMode.WarnUser,
                CertificateVerifyMode.FullSecurity => ElbelixCertificateMode.NeverConnectUntrustedServer,
                _ => ElbelixCertificateMode.WarnUser
            };
        }

        public static ElbelixProtocolCertificateMode ToSdkProtocolCertMode(
            this ProtocolConnectionCertCheckMode verifyMode)
        {
            return verifyMode switch
            {
                ProtocolConnectionCertCheckMode.Undefined => ElbelixProtocolCertificateMode.Undefined,
                ProtocolConnectionCertCheckMode.NeverConnect => ElbelixProtocolCertificateMode.NeverConnect,
                ProtocolConnectionCertCheckMode.WarnUser => ElbelixProtocolCertificateMode.WarnUser,
                ProtocolConnectionCertCheckMode.NeverConnectUntrustedServer =>
                    ElbelixProtocolCertificateMode.NeverConnectUntrustedServer,
                _ => ElbelixProtocolCertificateMode.Undefined
            };
        }
    }
}

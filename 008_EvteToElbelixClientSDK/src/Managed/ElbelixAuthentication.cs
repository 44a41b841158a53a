using System.Security.Cryptography.X509Certificates;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// What the server asks for to sign in (AuthenticationRequired), copied out of the native
    /// AuthenticationInfo.
    /// </summary>
    internal class ElbelixAuthentication : IElbelixAuthentication
    {
        public ElbelixAuthType AuthType { get; }
        public string Error { get; }
        public bool IsReAuthentication { get; }
        public bool HasPartnerAppCredential { get; }
        public ElbelixAuthenticationParameters Parameters { get; } = new ElbelixAuthenticationParameters();

        public unsafe ElbelixAuthentication(AuthenticationInfo* info)
        {
            AuthType = (ElbelixAuthType) info->AuthType;
            Error = new ManagedString(info->Error).UTF8();
            IsReAuthentication = info->IsReAuthentication != 0;
            HasPartnerAppCredential = info->HasPartnerAppCredential != 0;
            for (int i = 0; i < info->ParamCount; i++)
            {
                Parameters[new ManagedString(info->ParamNames[i]).UTF8()] = new ManagedString(info->ParamValues[i]).UTF8();
            }
        }
    }

    /// <summary>The server's certificate failed verification (CertificateError).</summary>
    internal class ElbelixCertificateError : IElbelixCertificateError
    {
        public ElbelixCertificateErrorCode ErrorCode { get; }
        public string ErrorMessage { get; }
        public X509Certificate2Collection Certificates { get; } = new X509Certificate2Collection();
        /// <summary>The native error does not name the server; callers know which one raised it.</summary>
        public string Url => null;

        /// <summary>The native error carries no connection of its own.</summary>
        public ElbelixConnection Connection => null;

        public unsafe ElbelixCertificateError(CdkCertificateError* error)
        {
            ErrorCode = (ElbelixCertificateErrorCode) error->Code;
            ErrorMessage = new ManagedString(error->Message).UTF8();
            string pem = new ManagedString(error->Certificate).UTF8();
            if (pem != null)
            {
                Certificates.ImportFromPem(pem);
            }
        }
    }
}

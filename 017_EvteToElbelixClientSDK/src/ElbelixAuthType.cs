/*
 * Authentication kinds reported through IElbelixAuthentication.AuthType, with implicit values from
 * Unknown at 0 up to OAuthRefreshToken at 18, so an unset value reads as Unknown.
 */
using EvteTo.Elbelix.Client.SDK.Utils;

namespace EvteTo.Elbelix.Client.SDK
{
   public enum ElbelixAuthType
   {
      Unknown,
      Disclaimer,
      SecurIdPasscode,
      SecurIdNextTokencode,
      SecurIdPinChange,
      SecurIdWait,
      WindowsPassword,
      WindowsPasswordExpired,
      CertAuth,
      X509Certificate,
      PeerCertificate,
      Saml,
      Gssapi,
      ReverseGssapi,
      TransportCredentials,
      Anonymous,
      AnonymousClientPuzzle,
      OAuthCode,
      OAuthRefreshToken
   }
}

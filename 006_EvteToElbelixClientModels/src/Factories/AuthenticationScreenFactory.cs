/*
 * Maps the authentication type the server asks for to the screen object that collects that kind of
 * input. Each screen is constructed with the server and the authentication request. Only the
 * listed types produce a screen, so callers must be ready for a null result.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Models.Authentications;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Models.Factories
{
	public class AuthenticationScreenFactory : IAuthenticationScreenFactory
    {
        public IAuthenticationScreen CreateScreen(IServer server, IElbelixAuthentication auth)
        {
            IAuthenticationScreen screen = null;
            switch (auth.AuthType)
            {
                case ElbelixAuthType.WindowsPassword:
                    screen = new WindowsPasswordScreen(server, auth);
                    break;
                case ElbelixAuthType.WindowsPasswordExpired:
                    screen = new WindowsPasswordChangeScreen(server, auth);
                    break;
                case ElbelixAuthType.SecurIdPasscode:
                    screen = new SecurIdPasscodeScreen(server, auth);
                    break;
                case ElbelixAuthType.SecurIdNextTokencode:
                    screen = new SecurIdNextTokencodeScreen(server, auth);
                    break;
                case ElbelixAuthType.SecurIdPinChange:
                    screen = new SecurIdPinChangeScreen(server, auth);
                    break;
                case ElbelixAuthType.SecurIdWait:
                    screen = new SecurIdWaitScreen(server, auth);
                    break;
                case ElbelixAuthType.Anonymous:
                    screen = new AnonymousScreen(server, auth);
                    break;
                case ElbelixAuthType.Disclaimer:
                    screen = new DisclaimerScreen(server, auth);
                    break;

                case ElbelixAuthType.PeerCertificate:
                    screen = new PeerCertificateScreen(server, auth);
                    break;
                // CertAuth and X509Certificate both produce a SmartCardScreen. They differ only in
                // the string key passed as the third argument, "SmartCardAuth" for one and
                // "SmartCardReAuth" for the other.
                case ElbelixAuthType.CertAuth:
                    screen = new SmartCardScreen(server, auth, "SmartCardAuth");
                    break;
                case ElbelixAuthType.X509Certificate:
                    screen = new SmartCardScreen(server, auth, "SmartCardReAuth");
                    break;
                case ElbelixAuthType.OAuthRefreshToken:
                    screen = new OAuthRefreshTokenScreen(server, auth);
                    break;
                case ElbelixAuthType.OAuthCode:
                    screen = new OAuthCodeScreen(server, auth);
                    break;
                // Any type without a case above, such as an unhandled enum value, leaves screen
                // null, and that null is returned to the caller.
                default:
                    break;
            }
            return screen;
        }
    }
}

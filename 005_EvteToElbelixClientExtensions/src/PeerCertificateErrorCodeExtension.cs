/*
 * Maps a peer certificate error code to its localized message. Three of the messages take the
 * application name, looked up from the same localizer, as their single format argument. Codes
 * without a case give an empty string rather than null, so callers always get a string.
 */
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class PeerCertificateErrorCodeExtension
    {
        public static string GetDescription(this PeerCertificateErrorCode @this, IStringLocalizer localizer)
        {
            switch (@this)
            {
                case PeerCertificateErrorCode.ServerCertError:
                    return localizer.GetString("ServerCertErrorMessage.Text");
                case PeerCertificateErrorCode.WarnButProceed:
                    // The application name is a resource key too, so it is localized along with
                    // the message it is inserted into.
                    return string.Format(localizer.GetString("CertWarnButProceed.Text"), localizer.GetString("ApplicationName"));
                case PeerCertificateErrorCode.ServerCertMismatch:
                    return string.Format(localizer.GetString("ServerCertMismatch.Text"), localizer.GetString("ApplicationName"));
                case PeerCertificateErrorCode.TunnelCertMismatch:
                    return localizer.GetString("TunnelCertMismatch.Text");
                case PeerCertificateErrorCode.TunnelThumbPrintIsEmpty:
                    return localizer.GetString("EmptyTunnelThumbPrintError.Text");
                case PeerCertificateErrorCode.EmptyTunnelThumbPrintConfirm:
                    return string.Format(localizer.GetString("EmptyTunnelThumbPrintConfirm.Text"), localizer.GetString("ApplicationName"));
                default:
                    return "";
            }
        }
    }
}

/*
 * Builds the text shown on disconnect from an int setting. Any nonzero value uses the
 * logoff-after-disconnect format and zero uses the plain disconnect format. Either format is
 * filled with the shadow or desktop session label.
 */
using Microsoft.Extensions.Localization;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class LogoffAfterDisconnectValueExtensions
    {
        public static string GetDisconnectPrompt(
            this int @this,
            IStringLocalizer localizer,
            bool isShawdowSession)
        {
            return @this is <= -1 or >= 1
                ? string.Format(
                    localizer["LogoffAfterDisconnectPrompt.Format"],
                    isShawdowSession
                        ? localizer["ShadowSession.Text"]
                        : localizer["DesktopSession.Text"])
                : string.Format(
                    localizer["DisconnectFromSession.Format"],
                    isShawdowSession
                        ? localizer["ShadowSession.Text"]
                        : localizer["DesktopSession.Text"]);
        }
    }
}

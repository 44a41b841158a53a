/*
 * Maps USB device and session states to localized descriptions and sorts device states into
 * connected, available and pending sets. Only the listed states get text, each looked up with a
 * key made of the enum type name and the member joined by a dot.
 */
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class UsbDeviceStateExtensions
    {
        /// <summary>
        /// Any state other than the six listed, such as Shared or Unshared, returns null, so only
        /// these states carry a localized message.
        /// </summary>
        public static string GetDescription(this UsbDeviceState state, IStringLocalizer localizer)
        {
            switch (state)
            {
                case UsbDeviceState.Sharing:
                    return localizer["UsbDeviceState.Sharing"];

                case UsbDeviceState.Unsharing:
                    return localizer["UsbDeviceState.Unsharing"];

                case UsbDeviceState.UsedByAnotherSession:
                    return localizer["UsbDeviceState.UsedByAnotherSession"];

                case UsbDeviceState.UsedByAnotherProcess:
                    return localizer["UsbDeviceState.UsedByAnotherProcess"];

                case UsbDeviceState.UsedByFolderRedirection:
                    return localizer["UsbDeviceState.UsedByFolderRedirection"];

                case UsbDeviceState.UsedByStorageDriveRedirection:
                    return localizer["UsbDeviceState.UsedByStorageDriveRedirection"];

                default:
                    return null;
            }
        }

        /// <summary>
        /// Shared and both in-progress states count as connected, while Unshared does not.
        /// </summary>
        public static bool IsConnected(this UsbDeviceState state) =>
            state == UsbDeviceState.Shared ||
            state == UsbDeviceState.Sharing ||
            state == UsbDeviceState.Unsharing;

        /// <summary>
        /// This is the connected set plus Unshared, and none of the UsedBy states count as
        /// available.
        /// </summary>
        public static bool IsAvailable(this UsbDeviceState state) =>
            state == UsbDeviceState.Shared ||
            state == UsbDeviceState.Unshared ||
            state == UsbDeviceState.Sharing ||
            state == UsbDeviceState.Unsharing;

        /// <summary>
        /// Pending is the in-progress pair, which lies inside both IsConnected and IsAvailable.
        /// </summary>
        public static bool IsPending(this UsbDeviceState state) =>
            state == UsbDeviceState.Sharing ||
            state == UsbDeviceState.Unsharing;

        /// <summary>
        /// Only Initializing, NotAvailable and Disabled get text, and any other session state
        /// returns null.
        /// </summary>
        public static string GetDescription(this UsbSessionState state, IStringLocalizer localizer)
        {
            switch (state)
            {
                case UsbSessionState.Initializing:
                    return localizer["UsbSessionState.Initializing"];

                case UsbSessionState.NotAvailable:
                    return localizer["UsbSessionState.NotAvailable"];

                case UsbSessionState.Disabled:
                    return localizer["UsbSessionState.Disabled"];

                default:
                    return null;
            }
        }
    }
}

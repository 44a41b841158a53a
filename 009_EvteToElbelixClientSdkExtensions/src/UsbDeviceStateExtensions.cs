namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive USB device state to the managed USB device state and vice-versa.
    /// </summary>
    public static class UsbDeviceStateExtensions
    {
        /// <summary>
        /// Converts the primitive USB device state to the managed USB device state.
        /// Defaults to a managed USB device state of UsbDeviceState.Unshared
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbDeviceState">The primitive usb device state to convert.</param>
        /// <returns>The managed USB device state.</returns>
        public static Contracts.UsbDeviceState ToUsbDeviceState(this SDK.ElbelixUsbDeviceState usbDeviceState)
        {
            // Seven named SDK states map one-to-one by name; any other value falls through to
            // unshared.
            switch (usbDeviceState)
            {
                case SDK.ElbelixUsbDeviceState.Unshared:
                    return Contracts.UsbDeviceState.Unshared;
                case SDK.ElbelixUsbDeviceState.Sharing:
                    return Contracts.UsbDeviceState.Sharing;
                case SDK.ElbelixUsbDeviceState.Shared:
                    return Contracts.UsbDeviceState.Shared;
                case SDK.ElbelixUsbDeviceState.Unsharing:
                    return Contracts.UsbDeviceState.Unsharing;
                case SDK.ElbelixUsbDeviceState.UsedByFolderRedirection:
                    return Contracts.UsbDeviceState.UsedByFolderRedirection;
                case SDK.ElbelixUsbDeviceState.UsedByAnotherSession:
                    return Contracts.UsbDeviceState.UsedByAnotherSession;
                case SDK.ElbelixUsbDeviceState.UsedByAnotherProcess:
                    return Contracts.UsbDeviceState.UsedByAnotherProcess;
                // Unshared is both a named mapping and the fallback, so an unknown raw value
                // cannot be told apart from a real unshared state.
                default:
                    return Contracts.UsbDeviceState.Unshared;
            }
        }

        /// <summary>
        /// Converts the managed USB device state to the primitive USB device state.
        /// Defaults to a primitive USB device state of ElbelixUsbDeviceState.Unshared
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbDeviceState">The managed usb device state to convert.</param>
        /// <returns>The primitive USB device state.</returns>
        public static SDK.ElbelixUsbDeviceState ToElbelixUsbDeviceState(this Contracts.UsbDeviceState usbDeviceState)
        {
            // Mirror of ToUsbDeviceState for the seven SDK values, so those survive a round trip
            // unchanged; UsedByStorageDriveRedirection has no SDK value and takes the default.
            switch (usbDeviceState)
            {
                case Contracts.UsbDeviceState.Unshared:
                    return SDK.ElbelixUsbDeviceState.Unshared;
                case Contracts.UsbDeviceState.Sharing:
                    return SDK.ElbelixUsbDeviceState.Sharing;
                case Contracts.UsbDeviceState.Shared:
                    return SDK.ElbelixUsbDeviceState.Shared;
                case Contracts.UsbDeviceState.Unsharing:
                    return SDK.ElbelixUsbDeviceState.Unsharing;
                case Contracts.UsbDeviceState.UsedByFolderRedirection:
                    return SDK.ElbelixUsbDeviceState.UsedByFolderRedirection;
                case Contracts.UsbDeviceState.UsedByAnotherSession:
                    return SDK.ElbelixUsbDeviceState.UsedByAnotherSession;
                case Contracts.UsbDeviceState.UsedByAnotherProcess:
                    return SDK.ElbelixUsbDeviceState.UsedByAnotherProcess;
                // An unrecognised managed value reaches the SDK as unshared rather than raising an
                // error.
                default:
                    return SDK.ElbelixUsbDeviceState.Unshared;
            }
        }
    }
}

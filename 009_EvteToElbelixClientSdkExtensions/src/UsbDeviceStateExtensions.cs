namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive USB device state to the managed USB device state and vice-versa.
    /// </summary>
    public static class UsbDeviceStateExtensions
    {
        /// <summary>
        /// Converts the primitive USB device state to the managed USB device state.
        /// Defaults to a managed USB device state of UsbDeviceState.UsbDeviceNotConnected
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbDeviceState">The primitive usb device state to convert.</param>
        /// <returns>The managed USB device state.</returns>
        public static Contracts.UsbDeviceState ToUsbDeviceState(this SDK.ElbelixUsbDeviceState usbDeviceState)
        {
            // Eight named SDK states map one-to-one by name; any other value falls through to not
            // connected.
            switch (usbDeviceState)
            {
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_CONNECTED:
                    return Contracts.UsbDeviceState.UsbDeviceNotConnected;
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_CONNECTING:
                    return Contracts.UsbDeviceState.UsbDeviceConnecting;
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_CONNECTED:
                    return Contracts.UsbDeviceState.UsbDeviceConnected;
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_DISCONNECTING:
                    return Contracts.UsbDeviceState.UsbDeviceDisconnecting;
                // Not shared is its own managed state and is kept separate from not available and
                // not connected.
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_SHARED:
                    return Contracts.UsbDeviceState.UsbDeviceNotShared;
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_AVAILABLE:
                    return Contracts.UsbDeviceState.UsbDeviceNotAvailable;
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_FAILED:
                    return Contracts.UsbDeviceState.UsbDeviceFailed;
                // Starting redirection is the last named case; a state added to the SDK after it
                // needs a case here or it reads as not connected.
                case SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_STARTING_REDIRECTION:
                    return Contracts.UsbDeviceState.UsbDeviceStartingRedirection;
                // Not connected is both a named mapping and the fallback, so an unknown raw value
                // cannot be told apart from a real not-connected state.
                default:
                    return Contracts.UsbDeviceState.UsbDeviceNotConnected;
            }
        }

        /// <summary>
        /// Converts the managed USB device state to the primitive USB device state.
        /// Defaults to a primitive USB device state of ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_CONNECTED
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbDeviceState">The managed usb device state to convert.</param>
        /// <returns>The primitive USB device state.</returns>
        public static SDK.ElbelixUsbDeviceState ToElbelixUsbDeviceState(this Contracts.UsbDeviceState usbDeviceState)
        {
            // Mirror of ToUsbDeviceState for all eight named values, so a named state survives a
            // round trip unchanged.
            switch (usbDeviceState)
            {
                case Contracts.UsbDeviceState.UsbDeviceNotConnected:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_CONNECTED;
                case Contracts.UsbDeviceState.UsbDeviceConnecting:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_CONNECTING;
                case Contracts.UsbDeviceState.UsbDeviceConnected:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_CONNECTED;
                case Contracts.UsbDeviceState.UsbDeviceDisconnecting:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_DISCONNECTING;
                case Contracts.UsbDeviceState.UsbDeviceNotShared:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_SHARED;
                case Contracts.UsbDeviceState.UsbDeviceNotAvailable:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_AVAILABLE;
                case Contracts.UsbDeviceState.UsbDeviceFailed:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_FAILED;
                case Contracts.UsbDeviceState.UsbDeviceStartingRedirection:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_STARTING_REDIRECTION;
                // An unrecognised managed value reaches the SDK as not connected rather than
                // raising an error.
                default:
                    return SDK.ElbelixUsbDeviceState.ELBELIX_USB_DEVICE_NOT_CONNECTED;
            }
        }
    }
}

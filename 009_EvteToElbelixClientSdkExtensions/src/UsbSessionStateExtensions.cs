namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive USB session state to the managed USB session state and vice-versa.
    /// </summary>
    public static class UsbSessionStateExtensions
    {
        /// <summary>
        /// Converts the primitive USB session state to the managed USB session state.
        /// Defaults to a managed USB session state of UsbSessionState.UsbSessionStateFailed
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbSessionState">The primitive usb session state to convert.</param>
        /// <returns>The managed USB session state.</returns>
        public static Contracts.UsbSessionState ToUsbSessionState(this SDK.ElbelixUsbSessionState usbSessionState)
        {
            // Four named SDK session states map one-to-one by name; the switch never throws for
            // out-of-range values.
            switch (usbSessionState)
            {
                case SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_DISCONNECTED:
                    return Contracts.UsbSessionState.UsbSessionStateDisconnected;
                case SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_NOT_AVAILABLE:
                    return Contracts.UsbSessionState.UsbSessionStateNotAvailable;
                case SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_CONNECTED:
                    return Contracts.UsbSessionState.UsbSessionStateConnected;
                // Failed and the default share a result, so unknown raw values are reported as a
                // failed USB session.
                case SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_FAILED:
                    return Contracts.UsbSessionState.UsbSessionStateFailed;
                default:
                    return Contracts.UsbSessionState.UsbSessionStateFailed;
            }
        }

        /// <summary>
        /// Converts the managed USB session state to the primitive USB session state.
        /// Defaults to a primitive USB session state of ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_FAILED
        /// for unrecognised values.
        /// </summary>
        /// <param name="usbSessionState">The managed usb session state to convert.</param>
        /// <returns>The primitive USB session state.</returns>
        public static SDK.ElbelixUsbSessionState ToElbelixUsbSessionState(this Contracts.UsbSessionState usbSessionState)
        {
            // Mirror of ToUsbSessionState for the four named values; keep both switches in step
            // when either enum gains a state.
            switch (usbSessionState)
            {
                case Contracts.UsbSessionState.UsbSessionStateDisconnected:
                    return SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_DISCONNECTED;
                case Contracts.UsbSessionState.UsbSessionStateNotAvailable:
                    return SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_NOT_AVAILABLE;
                case Contracts.UsbSessionState.UsbSessionStateConnected:
                    return SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_CONNECTED;
                case Contracts.UsbSessionState.UsbSessionStateFailed:
                    return SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_FAILED;
                // Any managed value outside the named four is passed to the SDK as failed.
                default:
                    return SDK.ElbelixUsbSessionState.ELBELIX_USB_SESSION_STATE_FAILED;
            }
        }
    }
}

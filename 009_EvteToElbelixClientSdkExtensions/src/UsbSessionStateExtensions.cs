namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive USB session state to the managed USB session state and vice-versa.
    /// </summary>
    public static class UsbSessionStateExtensions
    {
        /// <summary>
        /// Converts the primitive USB session state to the managed USB session state.
        /// Defaults to a managed USB session state of UsbSessionState.Initializing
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
                case SDK.ElbelixUsbSessionState.Disabled:
                    return Contracts.UsbSessionState.Disabled;
                case SDK.ElbelixUsbSessionState.NotAvailable:
                    return Contracts.UsbSessionState.NotAvailable;
                case SDK.ElbelixUsbSessionState.Ready:
                    return Contracts.UsbSessionState.Ready;
                // Initializing and the default share a result, so unknown raw values are reported as a
                // USB session that is still initializing.
                case SDK.ElbelixUsbSessionState.Initializing:
                    return Contracts.UsbSessionState.Initializing;
                default:
                    return Contracts.UsbSessionState.Initializing;
            }
        }

        /// <summary>
        /// Converts the managed USB session state to the primitive USB session state.
        /// Defaults to a primitive USB session state of ElbelixUsbSessionState.Initializing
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
                case Contracts.UsbSessionState.Disabled:
                    return SDK.ElbelixUsbSessionState.Disabled;
                case Contracts.UsbSessionState.NotAvailable:
                    return SDK.ElbelixUsbSessionState.NotAvailable;
                case Contracts.UsbSessionState.Ready:
                    return SDK.ElbelixUsbSessionState.Ready;
                case Contracts.UsbSessionState.Initializing:
                    return SDK.ElbelixUsbSessionState.Initializing;
                // Any managed value outside the named four is passed to the SDK as initializing.
                default:
                    return SDK.ElbelixUsbSessionState.Initializing;
            }
        }
    }
}

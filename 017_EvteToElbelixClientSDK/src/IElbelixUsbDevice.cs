using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    // Dispatchable interface of EvteTo Elbelix USB Device.
    // It exposes the APIs which required by client app (C#/.NET) to interact with the EvteTo Elbelix USB Device.
    // Please refer user manuals in every API description.

    // USB device redirection related interface.
    // Use IElbelixSession.EnumerateUsbDevices to get USB devices.
    // For Windows USB redirection: Use Connect/Disconnect to redirect the device to current Elbelix session.
    // For EvteToTools USB redirection: You can only use Name to get device name, and Id to get the device ID. Following USB APIs are invalid for EvteToTools USB redirection.
    public interface IElbelixUsbDevice
    {
        // Gets the USB device name.
        string Name { get; }

        // Gets the USB device ID, which is unique.
        long Id { get; }

        // Gets the vendor ID of the USB device.
        int Vid { get; }

        // Gets the product ID of the USB device.
        int Pid { get; }

        // Gets the USB device state, please refer the user manual about USB redirection.
        // If the device is remote or for EvteTo Tools USB redirection, this property will always return Remote state.
        ElbelixUsbDeviceState State { get; }
        
        // USB device event: device was connected.
        // See more detail at 'ElbelixEventTs.cs'
        // The call back parameter: device instance
        ElbelixEventT<IElbelixUsbDevice> Connected { get; }

        // USB device event: device was disconnected.
        // See more detail at 'ElbelixEventTs.cs'
        // The call back parameter: device instance
        ElbelixEventT<IElbelixUsbDevice> Disconnected { get; }

        // Connect the USB device to current Elbelix session, if current USB session state is AvailableForConnect.
        // Return true if the device had been connected.
        // Return false if the device can not be redirected with detailed reason on log.
        // Please refer to user manual for usb redirection for more detail.
        [return: MarshalAs(UnmanagedType.U1)]
        bool Connect();

        // Redirect the USB device to specified Elbelix session.
        // Before using this API, use IElbelixSession.UsbSessionState to verify the state of Elbelix session is AvailableForRedirect.
        // Return true if the device was redirected.
        // Return false if the device can not be redirected with detailed reason on log.
        // Please refer to user manual for usb redirection for more detail.
        [return: MarshalAs(UnmanagedType.U1)]
        bool ConnectTo(IElbelixSession session);

        // Disconnect the USB device from the Elbelix session.
        // Return true if the device had been disconnected.
        // Return false if the device can not be disconnected with detailed reason on log.
        // Please refer to user manual for usb redirection for more detail.
        [return: MarshalAs(UnmanagedType.U1)]
        bool Disconnect();
    }
}

using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.Models
{
    /// <summary>
    /// Provides access to Elbelix client USB device information. Created only via ElbelixClient.
    /// </summary>
    public class UsbDevice :
        IUsbDevice,
        IDisposable
    {
        /// <summary>
        /// Wrapped SDK device; every member forwards to it, so it must be non-null before any use.
        /// </summary>
        private IElbelixUsbDevice usbDevice;
        private bool disposed;
        private readonly Dictionary<EventHandler, ElbelixEventHandler<IElbelixUsbDevice>> connectedHandlers = new();
        private readonly Dictionary<EventHandler, ElbelixEventHandler<IElbelixUsbDevice>> disconnectedHandlers = new();

        /// <summary>
        /// Called when Usb device is connected from client to agent
        /// </summary>
        public event EventHandler? Connected
        {
            add
            {
                // Each add wraps the handler in a new lambda and sets this wrapper, not the SDK
                // device, as sender, with null event args.
                usbDevice.Connected.Handler += connectedHandlers[value] =
                    (IElbelixUsbDevice usb) => { value.Invoke(this, null); };
            }
            remove
            {
                // The lambda added for this handler is the one detached.
                connectedHandlers.Remove(value, out var handler);
                usbDevice.Connected.Handler -= handler;
            }
        }

        /// <summary>
        /// Called when Usb device is disconnected from client to agent
        /// </summary>
        public event EventHandler? Disconnected
        {
            add
            {
                // Same wrapping as Connected: the sender is this wrapper and the event args are
                // null.
                usbDevice.Disconnected.Handler += disconnectedHandlers[value] =
                    (IElbelixUsbDevice usb) => { value.Invoke(this, null); };
            }
            remove
            {
                // As with Connected, the lambda added for this handler is the one detached.
                disconnectedHandlers.Remove(value, out var handler);
                usbDevice.Disconnected.Handler -= handler;
            }
        }

        /// <summary>
        /// Gets the client USB device name
        /// </summary>
        public string Name
        {
            get { return usbDevice.Name; }
        }

        /// <summary>
        /// Gets the client USB device vendor ID
        /// </summary>
        public int Vid
        {
            get { return usbDevice.Vid; }
        }

        /// <summary>
        /// Gets the client USB device product ID
        /// </summary>
        public int Pid
        {
            get { return usbDevice.Pid; }
        }

        /// <summary>
        /// Gets the client USB device identifier
        /// </summary>
        public long Id
        {
            // A 64-bit identifier, separate from the vendor and product IDs.
            get { return usbDevice.Id; }
        }

        /// <summary>
        /// Gets the client USB device state. 
        /// </summary>
        public UsbDeviceState State
        {
            // Maps the SDK state to the contract enum through the extension method.
            get { return usbDevice.State.ToUsbDeviceState(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="usbDevice">ElbelixUsbDevice from c++ layer sdk</param>
        public UsbDevice(IElbelixUsbDevice usbDevice)
        {
            this.usbDevice = usbDevice;
        }

        /// <summary>
        /// Tries to connect to the USB device at the client.
        /// </summary>
        /// <returns>Connection result</returns>
        public bool Connect()
        {
            return usbDevice.Connect();
        }

        /// <summary>
        /// Disconnects the USB device at the client.
        /// </summary>
        /// <returns>Disconnection result</returns>
        public bool Disconnect()
        {
            return usbDevice.Disconnect();
        }

        /// <summary>
        /// Dispose IElbelixUsbDevice instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose IElbelixUsbDevice instance
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops.
            if (disposed)
            {
                return;
            }

            // The SDK device is disposed only if it implements IDisposable; otherwise only the
            // flag is set.
            if (disposing)
            {
                (usbDevice as IDisposable)?.Dispose();
            }

            disposed = true;
        }
    }
}

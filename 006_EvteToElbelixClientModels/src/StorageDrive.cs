using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.Models
{
    /// <summary>
    /// Provides access to Elbelix client storage drives information. Created only via ElbelixClient.
    /// </summary>
    public class StorageDrive :
        IStorageDrive,
        IDisposable
    {
        /// <summary>
        /// Wrapped SDK drive; every member forwards to it, so it must be non-null before any use.
        /// </summary>
        private IElbelixStorageDrive storageDrive;
        private bool disposed;
        private readonly Dictionary<EventHandler, ElbelixEventHandler<IElbelixStorageDrive>> connectedHandlers = new();
        private readonly Dictionary<EventHandler, ElbelixEventHandler<IElbelixStorageDrive>> disconnectedHandlers = new();

        /// <summary>
        /// Called when storage drive disk device has IO for a registered client user to access a disk device.
        /// </summary>
        public event EventHandler? Connected
        {
            add
            {
                // Each add wraps the handler in a new lambda and sets this wrapper, not the SDK
                // drive, as sender, with null event args.
                storageDrive.Connected.Handler += connectedHandlers[value] =
                    (IElbelixStorageDrive storageDrive) => { value.Invoke(this, null); };
            }
            remove
            {
                // The lambda added for this handler is the one detached.
                connectedHandlers.Remove(value, out var handler);
                storageDrive.Connected.Handler -= handler;
            }
        }

        /// <summary>
        /// Called when storage drive disk device has no IO for a registered client user to access a disk device.
        /// </summary>
        public event EventHandler? Disconnected
        {
            add
            {
                // Same wrapping as Connected: the sender is this wrapper and the event args are
                // null.
                storageDrive.Disconnected.Handler += disconnectedHandlers[value] =
                    (IElbelixStorageDrive storageDrive) => { value.Invoke(this, null); };
            }
            remove
            {
                // As with Connected, the lambda added for this handler is the one detached.
                disconnectedHandlers.Remove(value, out var handler);
                storageDrive.Disconnected.Handler -= handler;
            }
        }

        /// <summary>
        /// Gets the client storage drive name.
        /// </summary>
        public string Name
        {
            get { return storageDrive.Name; }
        }

        /// <summary>
        /// Gets the client storage drive description.
        /// </summary>
        public string Description
        {
            get { return storageDrive.Description; }
        }

        /// <summary>
        /// Gets the client storage drive state. 
        /// </summary>
        public StorageDriveState State
        {
            // Maps the SDK state to the contract enum through the extension method.
            get { return storageDrive.State.ToStorageDriveState(); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="storageDrive">ElbelixStorageDrive from c++ layer sdk</param>
        public StorageDrive(IElbelixStorageDrive storageDrive)
        {
            this.storageDrive = storageDrive;
        }

        /// <summary>
        /// Tries to connect to the storage drive device at the client.
        /// </summary>
        /// <returns>Connection result</returns>
        public bool Connect()
        {
            // Returns the SDK result unchanged; no state is cached here, so State reflects
            // whatever the SDK reports afterwards.
            return storageDrive.Connect();
        }

        /// <summary>
        /// Disconnects the storage drive device at the client.
        /// </summary>
        /// <returns>Disconnection result</returns>
        public bool Disconnect()
        {
            return storageDrive.Disconnect();
        }

        /// <summary>
        /// Dispose IElbelixStorageDrive instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose IElbelixStorageDrive instance
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops.
            if (disposed)
            {
                return;
            }

            // The SDK drive is disposed only if it implements IDisposable; otherwise only the flag
            // is set.
            if (disposing)
            {
                (storageDrive as IDisposable)?.Dispose();
            }

            disposed = true;
        }
    }
}

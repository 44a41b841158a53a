/*
 * Wraps one storage drive for the settings list, exposing its name, description and state text and
 * a connect toggle. The toggle calls the drive and sets a pending flag that disables it until the
 * drive reports back. The drive's Connected and Disconnected events clear that flag and set the
 * connection state. Disposing the view disposes the drive.
 */
using System;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class StorageDriveViewModel : BindableBase, IStorageDriveView
    {
        private readonly IStringLocalizer localizer;
        private readonly IStorageDrive storageDrive;
        private readonly ILogger logger;
        /// <summary>
        /// True while a connect or disconnect waits for the drive's event; while it is set,
        /// IsEnabled reads false.
        /// </summary>
        private bool isPending;
        private bool isConnected;
        private bool disposed;

        public string Name => storageDrive.Name;
        public string Description => storageDrive.Description;
        public string StorageDriveStateText => storageDrive.State.GetDescription(localizer);
        public bool IsAvailable => storageDrive.State.IsAvailable();

        public bool IsEnabled => storageDrive.State.IsAvailable() && !isPending;
        /// <summary>
        /// Disconnecting, or a connect that returns false, leaves isConnected unchanged and the
        /// pending flag set. Only the drive's events then settle both values.
        /// </summary>
        public bool IsConnected
        {
            get => isConnected;
            set
            {
                isPending = true;
                if (value)
                {
                    logger.LogDebug($"Connect to storage drive {storageDrive.Name}");
                    // A successful Connect settles both flags at once; a later Connected event
                    // sets the same values again.
                    if (storageDrive.Connect())
                    {
                        isPending = false;
                        isConnected = true;
                    }
                }
                else
                {
                    logger.LogDebug($"Disconnect to storage drive {storageDrive.Name}");
                    storageDrive.Disconnect();
                }
                // IsEnabled is refreshed so the toggle greys out while pending.
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public StorageDriveViewModel(IStorageDrive storageDrive, IStringLocalizer localizer, ILogger logger)
        {
            this.storageDrive = storageDrive;
            this.logger = logger;
            this.localizer = localizer;

            // Both flags start from the drive's state at creation, so a view created
            // mid-transition starts disabled.
            isPending = storageDrive.State.IsPending();
            isConnected = storageDrive.State.IsConnected();

            // Keep updating UI if it's reconnected.
            this.storageDrive.Connected += (s, e) =>
            {
                OnConnectionStateChanged(true);
            };

            this.storageDrive.Disconnected += (s, e) =>
            {
                OnConnectionStateChanged(false);
            };
        }

        /// <summary>
        /// Either event ends the pending phase, whichever direction was requested.
        /// </summary>
        private void OnConnectionStateChanged(bool connected)
        {
            isPending = false;
            isConnected = connected;
            RaisePropertyChanged(nameof(IsConnected));
            RaisePropertyChanged(nameof(IsEnabled));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes repeated calls dispose the drive only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                (storageDrive as IDisposable)?.Dispose();
            }

            disposed = true;
        }
    }
}

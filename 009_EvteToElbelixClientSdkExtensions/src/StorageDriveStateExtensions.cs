namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive storage drive state to the managed storage drive state and vice-versa.
    /// </summary>
    public static class StorageDriveStateExtensions
    {
        /// <summary>
        /// Converts the primitive storage drive state to the managed storage drive state.
        /// Defaults to a managed storage drive state of StorageDriveState.StorageDriveStateConnecting
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveState">The primitive storage drive state to convert.</param>
        /// <returns>The managed storage drive state.</returns>
        public static Contracts.StorageDriveState ToStorageDriveState(this SDK.ElbelixStorageDriveState storageDriveState)
        {
            // Nine named states map one-to-one by name; a new SDK state added without a case here
            // silently becomes connecting.
            switch (storageDriveState)
            {
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_NOT_CONNECTED:
                    return Contracts.StorageDriveState.StorageDriveStateNotConnected;
                // Connecting is also the fallback, so an unknown raw value looks like a drive that
                // is still being connected.
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTING:
                    return Contracts.StorageDriveState.StorageDriveStateConnecting;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTED:
                    return Contracts.StorageDriveState.StorageDriveStateConnected;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_NOT_AVAILABLE:
                    return Contracts.StorageDriveState.StorageDriveStateNotAvailable;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_DISCONNECTING:
                    return Contracts.StorageDriveState.StorageDriveStateDisconnecting;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_DISCONNECTED:
                    return Contracts.StorageDriveState.StorageDriveStateDisconnected;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_FAILED:
                    return Contracts.StorageDriveState.StorageDriveStateFailed;
                // The unmounting and unmounted states have their own managed values and are not
                // merged into disconnecting or disconnected.
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_UNMOUNTING:
                    return Contracts.StorageDriveState.StorageDriveStateUnmounting;
                case SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_UNMOUNTED:
                    return Contracts.StorageDriveState.StorageDriveStateUnmounted;
                // Unlike the session converters, the fallback here is a transitional state, not
                // failed.
                default:
                    return Contracts.StorageDriveState.StorageDriveStateConnecting;
            }
        }

        /// <summary>
        /// Converts the managed storage drive state to the primitive storage drive state.
        /// Defaults to a primitive storage drive state of ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTING
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveState">The managed storage drive state to convert.</param>
        /// <returns>The primitive storage drive state.</returns>
        public static SDK.ElbelixStorageDriveState ToElbelixStorageDriveState(this Contracts.StorageDriveState storageDriveState)
        {
            // Mirror of ToStorageDriveState for all nine named values; keep both switches in step
            // when a state is added to either enum.
            switch (storageDriveState)
            {
                case Contracts.StorageDriveState.StorageDriveStateNotConnected:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_NOT_CONNECTED;
                case Contracts.StorageDriveState.StorageDriveStateConnecting:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTING;
                case Contracts.StorageDriveState.StorageDriveStateConnected:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTED;
                case Contracts.StorageDriveState.StorageDriveStateNotAvailable:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_NOT_AVAILABLE;
                case Contracts.StorageDriveState.StorageDriveStateDisconnecting:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_DISCONNECTING;
                case Contracts.StorageDriveState.StorageDriveStateDisconnected:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_DISCONNECTED;
                case Contracts.StorageDriveState.StorageDriveStateFailed:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_FAILED;
                case Contracts.StorageDriveState.StorageDriveStateUnmounting:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_UNMOUNTING;
                case Contracts.StorageDriveState.StorageDriveStateUnmounted:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_UNMOUNTED;
                // An unrecognised managed value is sent to the SDK as connecting, matching the
                // fallback in the other direction.
                default:
                    return SDK.ElbelixStorageDriveState.ELBELIX_STORAGE_DRIVE_STATE_CONNECTING;
            }
        }
    }
}

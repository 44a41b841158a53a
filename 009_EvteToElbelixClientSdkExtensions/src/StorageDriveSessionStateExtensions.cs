namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive storage drive session state to the managed storage drive session state and vice-versa.
    /// </summary>
    public static class StorageDriveSessionStateExtensions
    {
        /// <summary>
        /// Converts the primitive storage drive session state to the managed storage drive session state.
        /// Defaults to a managed storage drive session state of StorageDriveSessionState.StorageDriveSessionStateFailed
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveSessionState">The primitive storage drive session state to convert.</param>
        /// <returns>The managed storage drive session state.</returns>
        public static Contracts.StorageDriveSessionState ToStorageDriveSessionState(this SDK.ElbelixStorageDriveSessionState storageDriveSessionState)
        {
            // Each named SDK value maps to the managed value of the same name; the order of cases
            // does not matter because every case returns.
            switch (storageDriveSessionState)
            {
                case SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_DISCONNECTED:
                    return Contracts.StorageDriveSessionState.StorageDriveSessionStateDisconnected;
                case SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_NOT_AVAILABLE:
                    return Contracts.StorageDriveSessionState.StorageDriveSessionStateNotAvailable;
                case SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_CONNECTED:
                    return Contracts.StorageDriveSessionState.StorageDriveSessionStateConnected;
                // The failed case and the default return the same value, so a raw FAILED and an
                // unrecognised number cannot be told apart after conversion.
                case SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_FAILED:
                    return Contracts.StorageDriveSessionState.StorageDriveSessionStateFailed;
                // Reached for any integer cast into the enum that is not one of the four named
                // values, including values the SDK may add later.
                default:
                    return Contracts.StorageDriveSessionState.StorageDriveSessionStateFailed;
            }
        }

        /// <summary>
        /// Converts the managed storage drive session state to the primitive storage drive session state.
        /// Defaults to a primitive storage drive session state of SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_FAILED
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveSessionState">The managed storage drive session state to convert.</param>
        /// <returns>The primitive storage drive session state.</returns>
        public static SDK.ElbelixStorageDriveSessionState ToElbelixStorageDriveSessionState(this Contracts.StorageDriveSessionState storageDriveSessionState)
        {
            // Mirror of ToStorageDriveSessionState for the four named values, so a round trip
            // returns the starting value; an unrecognised value does not round-trip and comes back
            // as failed.
            switch (storageDriveSessionState)
            {
                case Contracts.StorageDriveSessionState.StorageDriveSessionStateDisconnected:
                    return SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_DISCONNECTED;
                case Contracts.StorageDriveSessionState.StorageDriveSessionStateNotAvailable:
                    return SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_NOT_AVAILABLE;
                case Contracts.StorageDriveSessionState.StorageDriveSessionStateConnected:
                    return SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_CONNECTED;
                case Contracts.StorageDriveSessionState.StorageDriveSessionStateFailed:
                    return SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_FAILED;
                // Any integer cast into the managed enum outside the named values ends up as the
                // SDK failed state rather than throwing.
                default:
                    return SDK.ElbelixStorageDriveSessionState.ELBELIX_STORAGE_DRIVE_SESSION_STATE_FAILED;
            }
        }
    }
}

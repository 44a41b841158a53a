namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive storage drive session state to the managed storage drive session state and vice-versa.
    /// </summary>
    public static class StorageDriveSessionStateExtensions
    {
        /// <summary>
        /// Converts the primitive storage drive session state to the managed storage drive session state.
        /// Defaults to a managed storage drive session state of StorageDriveSessionState.Initializing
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
                case SDK.ElbelixStorageDriveSessionState.Disabled:
                    return Contracts.StorageDriveSessionState.Disabled;
                case SDK.ElbelixStorageDriveSessionState.NotAvailable:
                    return Contracts.StorageDriveSessionState.NotAvailable;
                case SDK.ElbelixStorageDriveSessionState.Ready:
                    return Contracts.StorageDriveSessionState.Ready;
                // The initializing case and the default return the same value, so a raw Initializing and an
                // unrecognised number cannot be told apart after conversion.
                case SDK.ElbelixStorageDriveSessionState.Initializing:
                    return Contracts.StorageDriveSessionState.Initializing;
                // Reached for any integer cast into the enum that is not one of the four named
                // values, including values the SDK may add later.
                default:
                    return Contracts.StorageDriveSessionState.Initializing;
            }
        }

        /// <summary>
        /// Converts the managed storage drive session state to the primitive storage drive session state.
        /// Defaults to a primitive storage drive session state of SDK.ElbelixStorageDriveSessionState.Initializing
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveSessionState">The managed storage drive session state to convert.</param>
        /// <returns>The primitive storage drive session state.</returns>
        public static SDK.ElbelixStorageDriveSessionState ToElbelixStorageDriveSessionState(this Contracts.StorageDriveSessionState storageDriveSessionState)
        {
            // Mirror of ToStorageDriveSessionState for the four named values, so a round trip
            // returns the starting value; an unrecognised value does not round-trip and comes back
            // as initializing.
            switch (storageDriveSessionState)
            {
                case Contracts.StorageDriveSessionState.Disabled:
                    return SDK.ElbelixStorageDriveSessionState.Disabled;
                case Contracts.StorageDriveSessionState.NotAvailable:
                    return SDK.ElbelixStorageDriveSessionState.NotAvailable;
                case Contracts.StorageDriveSessionState.Ready:
                    return SDK.ElbelixStorageDriveSessionState.Ready;
                case Contracts.StorageDriveSessionState.Initializing:
                    return SDK.ElbelixStorageDriveSessionState.Initializing;
                // Any integer cast into the managed enum outside the named values ends up as the
                // SDK initializing state rather than throwing.
                default:
                    return SDK.ElbelixStorageDriveSessionState.Initializing;
            }
        }
    }
}

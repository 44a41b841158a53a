namespace EvteTo.Elbelix.Client.SdkExtensions
{
    /// <summary>
    /// Extensions to convert from the primitive storage drive state to the managed storage drive state and vice-versa.
    /// </summary>
    public static class StorageDriveStateExtensions
    {
        /// <summary>
        /// Converts the primitive storage drive state to the managed storage drive state.
        /// Defaults to a managed storage drive state of StorageDriveState.Sharing
        /// for unrecognised values.
        /// </summary>
        /// <param name="storageDriveState">The primitive storage drive state to convert.</param>
        /// <returns>The managed storage drive state.</returns>
        public static Contracts.StorageDriveState ToStorageDriveState(this SDK.ElbelixStorageDriveState storageDriveState)
        {
            // Nine named states map one-to-one by name; a new SDK state added without a case here
            // silently becomes sharing.
            switch (storageDriveState)
            {
                case SDK.ElbelixStorageDriveState.Unshared:
                    return Contracts.StorageDriveState.Unshared;
                // Sharing is also the fallback, so an unknown raw value looks like a drive that is
                // still being shared.
                case SDK.ElbelixStorageDriveState.Sharing:
                    return Contracts.StorageDriveState.Sharing;
                case SDK.ElbelixStorageDriveState.Shared:
                    return Contracts.StorageDriveState.Shared;
                case SDK.ElbelixStorageDriveState.UsedByAnotherSession:
                    return Contracts.StorageDriveState.UsedByAnotherSession;
                case SDK.ElbelixStorageDriveState.Unsharing:
                    return Contracts.StorageDriveState.Unsharing;
                case SDK.ElbelixStorageDriveState.UsedByAnotherProcess:
                    return Contracts.StorageDriveState.UsedByAnotherProcess;
                case SDK.ElbelixStorageDriveState.AccessDenied:
                    return Contracts.StorageDriveState.AccessDenied;
                case SDK.ElbelixStorageDriveState.UsedByFolderRedirection:
                    return Contracts.StorageDriveState.UsedByFolderRedirection;
                case SDK.ElbelixStorageDriveState.Unsupported:
                    return Contracts.StorageDriveState.Unsupported;
                // Unlike the session converters, the fallback here is a sharing state, not
                // an initializing one.
                default:
                    return Contracts.StorageDriveState.Sharing;
            }
        }

        /// <summary>
        /// Converts the managed storage drive state to the primitive storage drive state.
        /// Defaults to a primitive storage drive state of ElbelixStorageDriveState.Sharing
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
                case Contracts.StorageDriveState.Unshared:
                    return SDK.ElbelixStorageDriveState.Unshared;
                case Contracts.StorageDriveState.Sharing:
                    return SDK.ElbelixStorageDriveState.Sharing;
                case Contracts.StorageDriveState.Shared:
                    return SDK.ElbelixStorageDriveState.Shared;
                case Contracts.StorageDriveState.UsedByAnotherSession:
                    return SDK.ElbelixStorageDriveState.UsedByAnotherSession;
                case Contracts.StorageDriveState.Unsharing:
                    return SDK.ElbelixStorageDriveState.Unsharing;
                case Contracts.StorageDriveState.UsedByAnotherProcess:
                    return SDK.ElbelixStorageDriveState.UsedByAnotherProcess;
                case Contracts.StorageDriveState.AccessDenied:
                    return SDK.ElbelixStorageDriveState.AccessDenied;
                case Contracts.StorageDriveState.UsedByFolderRedirection:
                    return SDK.ElbelixStorageDriveState.UsedByFolderRedirection;
                case Contracts.StorageDriveState.Unsupported:
                    return SDK.ElbelixStorageDriveState.Unsupported;
                // An unrecognised managed value is sent to the SDK as sharing, matching the
                // fallback in the other direction.
                default:
                    return SDK.ElbelixStorageDriveState.Sharing;
            }
        }
    }
}

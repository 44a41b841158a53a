/*
 * Models a local drive that can be shared into a session. Connect and Disconnect each return a
 * bool, and the Connected and Disconnected events report changes to subscribers. StorageDriveState
 * gives one drive's sharing state. StorageDriveSessionState is the type ISession reports for drive
 * redirection as a whole.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IStorageDrive
    {
        string Name { get; }
        string Description { get; }
        StorageDriveState State { get; }
        bool Connect();
        bool Disconnect();

        event EventHandler Connected;
        event EventHandler Disconnected;
    }

    /// <summary>
    /// Implicit values run from Unshared 0 to AccessDenied 8; each Display name is a key of the
    /// form EnumName.Member.
    /// </summary>
    public enum StorageDriveState
    {
        [Display(Name = "StorageDriveState.Unshared")] Unshared,
        [Display(Name = "StorageDriveState.Shared")] Shared,
        [Display(Name = "StorageDriveState.Sharing")] Sharing,
        [Display(Name = "StorageDriveState.Unsharing")] Unsharing,
        [Display(Name = "StorageDriveState.UsedByAnotherSession")] UsedByAnotherSession,
        [Display(Name = "StorageDriveState.UsedByAnotherProcess")] UsedByAnotherProcess,
        [Display(Name = "StorageDriveState.UsedByFolderRedirection")] UsedByFolderRedirection,
        [Display(Name = "StorageDriveState.Unsupported")] Unsupported,
        [Display(Name = "StorageDriveState.AccessDenied")] AccessDenied
    }

    /// <summary>
    /// Implicit values run 0 to 3, so Initializing is what an unassigned field of this type holds.
    /// </summary>
    public enum StorageDriveSessionState
    {
        [Display(Name = "StorageDriveSessionState.Initializing")] Initializing,
        [Display(Name = "StorageDriveSessionState.Ready")] Ready,
        [Display(Name = "StorageDriveSessionState.NotAvailable")] NotAvailable,
        [Display(Name = "StorageDriveSessionState.Disabled")] Disabled
    }
}

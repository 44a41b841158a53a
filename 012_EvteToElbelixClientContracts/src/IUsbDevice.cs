/*
 * Models a local USB device that can be shared into a session. Connect and Disconnect return bool,
 * and Connected and Disconnected events report changes. UsbDeviceState covers per-device sharing.
 * UsbSessionState is what ISession reports for USB redirection overall.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IUsbDevice
    {
        /// <summary>
        /// Id is a long, separate from the int Vid and Pid pair used by ISession's auto-connect
        /// sets.
        /// </summary>
        long Id { get; }
        string Name { get; }
        int Vid { get; }
        int Pid { get; }
        UsbDeviceState State { get; }
        bool Connect();
        bool Disconnect();

        event EventHandler Connected;
        event EventHandler Disconnected;        
    }

    /// <summary>
    /// Implicit values 0 to 7; unlike StorageDriveState, it adds UsedByStorageDriveRedirection and
    /// lacks Unsupported and AccessDenied.
    /// </summary>
    public enum UsbDeviceState
    {
        [Display(Name = "UsbDeviceState.Unshared")] Unshared,
        [Display(Name = "UsbDeviceState.Shared")] Shared,
        [Display(Name = "UsbDeviceState.Sharing")] Sharing,
        [Display(Name = "UsbDeviceState.Unsharing")] Unsharing,
        [Display(Name = "UsbDeviceState.UsedByAnotherSession")] UsedByAnotherSession,
        [Display(Name = "UsbDeviceState.UsedByAnotherProcess")] UsedByAnotherProcess,
        [Display(Name = "UsbDeviceState.UsedByFolderRedirection")] UsedByFolderRedirection,
        [Display(Name = "UsbDeviceState.UsedByStorageDriveRedirection")] UsedByStorageDriveRedirection
    }

    /// <summary>
    /// Implicit values 0 to 3, so Initializing is the default of an unassigned field.
    /// </summary>
    public enum UsbSessionState
    {
        [Display(Name = "UsbSessionState.Initializing")] Initializing,
        [Display(Name = "UsbSessionState.Ready")] Ready,
        [Display(Name = "UsbSessionState.NotAvailable")] NotAvailable,
        [Display(Name = "UsbSessionState.Disabled")] Disabled
    }
}

/*
 * A client drive that a session can redirect (IElbelixStorageDrive), over the native drive
 * handle in the pattern of ElbelixUsbDevice: each member reads the drive pointer from the handle
 * and returns the result of one native call.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
  internal class ElbelixStorageDrive : IElbelixStorageDrive, IDisposable {
    readonly StorageDriveHandle mStorageDrive;
    ElbelixEventT<IElbelixStorageDrive> mConnected;
    ElbelixEventT<IElbelixStorageDrive> mDisconnected;

    public ElbelixStorageDrive(StorageDriveHandle storageDrive) {
      mStorageDrive = storageDrive;
    }

    public virtual unsafe string Name {
      get {
        var name = new ManagedString(Interop.StorageDrive_GetName(mStorageDrive.op_MemberSelection())).UTF8();
        GC.KeepAlive(this);
        return name;
      }
    }

    public virtual unsafe string Description {
      get {
        var description = new ManagedString(Interop.StorageDrive_GetDescription(mStorageDrive.op_MemberSelection())).UTF8();
        GC.KeepAlive(this);
        return description;
      }
    }

    public virtual unsafe ElbelixStorageDriveState State {
      get {
        var state = Interop.StorageDrive_GetState(mStorageDrive.op_MemberSelection());
        GC.KeepAlive(this);
        return (ElbelixStorageDriveState)state;
      }
    }

    public virtual ElbelixEventT<IElbelixStorageDrive> Connected => ElbelixEventT<IElbelixStorageDrive>.GetEvent(ref mConnected);

    public virtual ElbelixEventT<IElbelixStorageDrive> Disconnected => ElbelixEventT<IElbelixStorageDrive>.GetEvent(ref mDisconnected);

    /// <summary>Redirects the drive; Connected is raised once the native side has done it.</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool Connect() {
      var connected = Interop.StorageDrive_Connect(mStorageDrive.op_MemberSelection());
      GC.KeepAlive(this);
      if (connected)
        Connected.Raise(this);
      return connected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool Disconnect() {
      var disconnected = Interop.StorageDrive_Disconnect(mStorageDrive.op_MemberSelection());
      GC.KeepAlive(this);
      if (disconnected)
        Disconnected.Raise(this);
      return disconnected;
    }

    public void Dispose() {
      mStorageDrive.Dispose();
      GC.SuppressFinalize(this);
    }
  }
}

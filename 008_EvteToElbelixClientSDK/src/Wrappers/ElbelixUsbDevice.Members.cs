/*
 * The IElbelixUsbDevice members that ElbelixStorageDrive.cs leaves out, in that file's pattern:
 * each one reads the device pointer from the handle and returns the result of one native call.
 */
using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
  public partial class ElbelixUsbDevice {
    public virtual unsafe string Name {
      get {
        var name = new ManagedString(Interop.UsbDevice_GetName(mUsbDevice.op_MemberSelection())).UTF8();

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return name;
      }
    }

    public virtual unsafe long Id {
      get {
        var id = Interop.UsbDevice_GetId(mUsbDevice.op_MemberSelection());

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return id;
      }
    }

    public virtual unsafe int Vid {
      get {
        var vid = Interop.UsbDevice_GetVid(mUsbDevice.op_MemberSelection());

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return vid;
      }
    }

    public virtual unsafe int Pid {
      get {
        var pid = Interop.UsbDevice_GetPid(mUsbDevice.op_MemberSelection());

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return pid;
      }
    }

    /// <summary>
    /// Redirects the device to the given session; a session not made by this SDK cannot be named
    /// to the native layer, so it is refused.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool ConnectTo(IElbelixSession session) {
      var target = session as ElbelixSession;
      if (target == null)
        return false;
      var connected = Interop.UsbDevice_ConnectTo(mUsbDevice.op_MemberSelection(), target.NativeSession());

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);
      GC.KeepAlive(target);

      return connected;
    }
  }
}

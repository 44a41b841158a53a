/*
 * UsbDeviceHandle owns a pointer to a native block whose first eight bytes hold a UsbDevice
 * address. Its Dispose, OnDestroy and OnFinalize all call Reset with zero. ElbelixUsbDevice wraps
 * one handle. State, Connect and Disconnect each read the device pointer from the handle and
 * return the result of a Module1 routine given that pointer. Connected and Disconnected come from
 * GetEvent on per-instance fields. On explicit disposal, ReleaseEventCallback runs through
 * OnDestroy and then the handle is disposed; on the finalizer path only ReleaseEventCallback runs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK {
  public sealed partial class UsbDeviceHandle : IDisposable {
    unsafe NativeTypes.SizedBlock16AS* mPtr;

    unsafe void OnDestroy() {
      try {
        Reset(0L);
      } finally {
      }
    }

    unsafe void OnFinalize() {
      try {
        Reset(0L);
      } finally {
      }
    }

    protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          Reset(0L);
        } finally {
        }
      } else {
        try {
          Reset(0L);
        } finally {
        }
      }
    }

    public void Dispose() {
      try {
        this.Dispose(true);
        GC.SuppressFinalize(this);

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);
      } finally {
      }
    }

    [SpecialName]
    public unsafe UsbDevice* op_MemberSelection() {
      // mPtr must point at a live block; its first 64-bit word is returned as the device address.
      var result = *(long*)mPtr;

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);

      return (UsbDevice*)result;
    }

    public unsafe NativeTypes.SizedBlock16AS* Get() {
      return mPtr;
    }
  }

  public partial class ElbelixUsbDevice : IElbelixUsbDevice, IDisposable {
    /// <summary>
    /// Readonly and never reassigned, so every native call on this object goes through the same
    /// device handle.
    /// </summary>
    readonly UsbDeviceHandle mUsbDevice;
    UsbEventCallback mEventCallback;
    ElbelixEventT<IElbelixUsbDevice> mConnected;
    ElbelixEventT<IElbelixUsbDevice> mDisconnected;

    void OnDestroy() {
      ReleaseEventCallback();
    }

    public virtual unsafe ElbelixUsbDeviceState State {
      get {
        var status = Module1.bpb(mUsbDevice.op_MemberSelection());

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        // The status is cast through int to the enum, so a status with no matching member still
        // comes through as its numeric enum value.
        return (ElbelixUsbDeviceState)(int)status;
      }
    }

    public virtual ElbelixEventT<IElbelixUsbDevice> Connected {
      get {
        // The field is passed by reference so that GetEvent can store an event object in it.
        var result = ElbelixEventT<IElbelixUsbDevice>.GetEvent(ref mConnected);

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return result;
      }
    }

    public virtual ElbelixEventT<IElbelixUsbDevice> Disconnected {
      get {
        var result = ElbelixEventT<IElbelixUsbDevice>.GetEvent(ref mDisconnected);

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);

        return result;
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool Connect() {
      var connected = Module1.bpc(mUsbDevice.op_MemberSelection());

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);

      return connected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool Disconnect() {
      var disconnected = Module1.bpd(mUsbDevice.op_MemberSelection());

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);

      return disconnected;
    }

    /// <summary>
    /// The finalizer path leaves the handle alone, since another managed object may already have
    /// been finalized, and only calls ReleaseEventCallback.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          OnDestroy();
        } finally {
          mUsbDevice.Dispose();
        }
      } else {
        ReleaseEventCallback();
      }
    }

    public void Dispose() {
      try {
        this.Dispose(true);
        GC.SuppressFinalize(this);

        //KeepAlive is used to suppress a warning.
        GC.KeepAlive(this);
      } finally {
      }
    }

    /// <summary>
    /// Cdecl delegate type for a native event callback. It receives the device block, the event, an
    /// argument pointer with its size in bytes, and a client-data pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate int EventCallbackDelegate(NativeTypes.SizedBlock16AS* usbDevice, HzEvent @event, void* arg, ulong argSize, void* clientData);
  }
}

/*
 * RunningApplicationHandle owns a pointer to a native block whose first eight bytes hold a
 * RunningApplication address. Dispose, OnDestroy and OnFinalize all call Reset with zero.
 * ElbelixRunningApplication wraps one handle and disposes it only on explicit disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK {
  public sealed partial class RunningApplicationHandle : IDisposable {
    unsafe NativeTypes.SizedBlock16AO* mPtr;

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

    [SpecialName]
    public unsafe RunningApplication* op_MemberSelection() {
      // mPtr must point at a live block; its first 64-bit word is read and returned as the
      // application address.
      var result = *(long*)mPtr;

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);

      return (RunningApplication*)result;
    }

    public unsafe NativeTypes.SizedBlock16AO* Get() {
      return mPtr;
    }

    /// <summary>
    /// Both branches call Reset with zero, so explicit disposal and finalization release the block
    /// in the same way.
    /// </summary>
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
  }

  partial class ElbelixRunningApplication : IElbelixRunningApplication, IDisposable {
    readonly RunningApplicationHandle mRunningApp;

    public void ReleaseApplication() {
    }

    /// <summary>
    /// The handle is disposed in finally and only when disposing, so the finalizer path never
    /// touches it.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
        } finally {
          mRunningApp.Dispose();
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
  }
}

/*
 * StorageDriveHandle owns a pointer to a native block whose first eight bytes hold a StorageDrive
 * address. op_MemberSelection reads that address, and Get returns the raw block pointer. Dispose,
 * OnDestroy and OnFinalize all call Reset with zero, and the public Dispose then suppresses
 * finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK {
  public sealed partial class StorageDriveHandle : IDisposable {
    unsafe NativeTypes.SizedBlock16AR* mPtr;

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
    public unsafe StorageDrive* op_MemberSelection() {
      // mPtr must point at a live block; its first 64-bit word is returned as the drive address.
      var result = *(long*)mPtr;

      //KeepAlive is used to suppress a warning.
      GC.KeepAlive(this);

      return (StorageDrive*)result;
    }

    public unsafe NativeTypes.SizedBlock16AR* Get() {
      return mPtr;
    }
  }
}

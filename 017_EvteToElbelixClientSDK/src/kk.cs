using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
    /// <summary>This class owns a native running application record</summary>
    public sealed partial class RunningApplicationHandle : IDisposable {
        private unsafe std.CppRunningApplication* mPtr;
        private unsafe void ReleaseOnDispose() {
            Reset(default);
        }
        private unsafe void ReleaseOnFinalize() {
            Reset(default);
        }
        /// <summary>Returns the value of the indirection operator</summary>
        [SpecialName]
        public unsafe evteto.elbelix.client.@internal.RunningApplication* op_MemberSelection() {
            return *(evteto.elbelix.client.@internal.RunningApplication**)mPtr;
        }
        /// <summary>Gets the mPtr</summary>
        public unsafe std.CppRunningApplication* Get() {
            return mPtr;
        }

        /// <summary>Releases the native record</summary>
        /// <param name="disposing">Contains a value indicating whether the call comes from Dispose rather than from the finalizer.</param>
        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Reset(default);
            } else {
                Reset(default);
            }
        }
        /// <summary>Deallocates resources used by the <see cref="T:EvteTo.Elbelix.Client.SDK.RunningApplicationHandle" /> object</summary>
        public void Dispose() {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~RunningApplicationHandle() {
            Dispose(disposing: false);
        }
    }
    /// <summary>This class owns a native USB device record</summary>
    public sealed partial class UsbDeviceHandle : IDisposable {
        private unsafe std.CppUsbDevice* mPtr;
        private unsafe void ReleaseOnDispose() {
            Reset(default);
        }
        private unsafe void ReleaseOnFinalize() {
            Reset(default);
        }

        /// <summary>Releases the native record</summary>
        /// <param name="disposing">Contains a value indicating whether the call comes from Dispose rather than from the finalizer.</param>
        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Reset(default);
            } else {
                Reset(default);
            }
        }
        /// <summary>Deallocates resources used by the <see cref="T:EvteTo.Elbelix.Client.SDK.UsbDeviceHandle" /> object</summary>
        public void Dispose() {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>Returns the value of the indirection operator</summary>
        [SpecialName]
        public unsafe evteto.elbelix.client.@internal.UsbDevice* op_MemberSelection() {
            return *(evteto.elbelix.client.@internal.UsbDevice**)mPtr;
        }
        /// <summary>Gets the mPtr</summary>
        public unsafe std.CppUsbDevice* Get() {
            return mPtr;
        }

        ~UsbDeviceHandle() {
            Dispose(disposing: false);
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK {
    /// <summary>Keeps the USB device event callback alive and hands out its native function pointer</summary>
    internal class UsbDeviceCallback : IDisposable {
        private ElbelixUsbDevice.EventCallbackDelegate delegation;
        private readonly SecurityToken token;

        /// <summary>Gets a copy of the token or assigns a new one; an assigned token is disposed afterwards</summary>
        public SecurityToken Token {
            get {
                return new SecurityToken(token);
            }
            set {
                try {
                    token.op_Assign(value);
                } finally {
                    if (value != null) {
                        value.Dispose();
                    }
                }
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                token.Dispose();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Gets the native function pointer of the callback</summary>
        public unsafe void* GetFunction() {
            IntPtr function = Marshal.GetFunctionPointerForDelegate<ElbelixUsbDevice.EventCallbackDelegate>(delegation);
            return function.ToPointer();
        }

        public void Initialize() {
        }
    }
}

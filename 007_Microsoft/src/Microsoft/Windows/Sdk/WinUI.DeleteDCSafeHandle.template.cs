/*
 * Wraps a device-context handle so that the runtime frees it with DeleteDC when it is disposed or
 * finalized. Both zero and -1 count as invalid, and SafeHandle never passes an invalid handle to
 * ReleaseHandle.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Windows.Sdk
{
    public class DeleteDCSafeHandle : SafeHandle
    {
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        public DeleteDCSafeHandle() : base(INVALID_HANDLE_VALUE, true)
        {
        }

        /// <summary>
        /// SetHandle adopts an existing handle. If ownsHandle is false, ReleaseHandle never runs
        /// for it.
        /// </summary>
        public DeleteDCSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(INVALID_HANDLE_VALUE, ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        public override bool IsInvalid
        {
            get
            {
                return handle == IntPtr.Zero || handle == INVALID_HANDLE_VALUE;
            }
        }

        protected override bool ReleaseHandle()
        {
            return (bool)PInvoke.DeleteDC((HDC)handle);
        }
    }
}

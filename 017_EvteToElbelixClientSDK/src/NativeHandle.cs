/*
 * Wraps a raw pointer to a native pointer block whose first word is read as a CdsUpdateMgr
 * pointer. Assignment, disposal and both teardown helpers pass the new pointer, or null, to Reset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    public sealed partial class NativeHandle : IDisposable
    {
        private unsafe std.NativePointerBlock* mPtr;

        public unsafe NativeHandle()
        {
            mPtr = null;
        }

        private unsafe void DestroyHandle() { Reset(null); }
        private unsafe void FinalizeHandle() { Reset(null); }

        [SpecialName]
        public unsafe NativeHandle op_Assign(std.NativePointerBlock* ptr) { Reset(ptr); return this; }

        /// <summary>
        /// Reads through mPtr without checking it, so mPtr must be non-null before this call.
        /// </summary>
        [SpecialName]
        public unsafe CdsUpdateMgr* op_MemberSelection() { return (CdsUpdateMgr*) *(int*) mPtr; }
        public unsafe std.NativePointerBlock* Get() { return mPtr; }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsNull()
        {
            // Counts as null when either mPtr itself is null or the first word it points at is
            // zero. A non-null block holding zero is therefore reported as null.
            int i = (mPtr == null || *(int*) mPtr == 0) ? 1 : 0;
            return (byte)i != 0;
        }

        /// <summary>
        /// Passes null to Reset whether or not disposing is true.
        /// </summary>
        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            Reset(null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

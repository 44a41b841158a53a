/*
 * Holds a pointer to a native server block and hands out the server object stored in it. op_Assign
 * replaces the held pointer through Reset and returns the handle for chaining. op_MemberSelection
 * reads the server pointer from the block, and both Dispose paths call Reset(null).
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace EvteTo.Elbelix.Client.SDK
{
    public sealed partial class NativeServerHandle
        : IDisposable
    {
        unsafe private NativeTypes.SizedBlock16AP* mPtr;

        unsafe private void DestroyManaged()
        {
            Reset(null);
        }

        unsafe private void DestroyNative()
        {
            Reset(null);
        }

        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Reset(null);
            }
            else
            {
                Reset(null);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Starts empty, so op_MemberSelection must not be called until op_Assign has supplied a
        /// block.
        /// </summary>
        unsafe public NativeServerHandle()
        {
            mPtr = null;
        }

        [SpecialName]
        unsafe public NativeServerHandle op_Assign(NativeTypes.SizedBlock16AP* ptr)
        {
            Reset(ptr);
            return this;
        }

        [SpecialName]
        unsafe public evteto.elbelix.client.@internal.Server* op_MemberSelection()
        {
            // Treats the first pointer-sized field of the block as the Server pointer.
            evteto.elbelix.client.@internal.Server* result = *(evteto.elbelix.client.@internal.Server**)mPtr;
            GC.KeepAlive(this);
            return result;
        }

        unsafe public NativeTypes.SizedBlock16AP* Get()
        {
            return mPtr;
        }
    }
}

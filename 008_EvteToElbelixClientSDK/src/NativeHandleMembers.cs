/*
 * The handle members the SDK's handle classes call and no file declared: Reset (release the block
 * held and take another; null / 0 releases only) and the missing op_Assign. A
 * handle owns the block it holds; Module1.Block_Release gives it back to the native library.
 */
using System.Runtime.CompilerServices;

namespace EvteTo.Elbelix.Client.SDK
{
    public sealed partial class NativeServerHandle
    {
        /// <summary>
        /// Swaps in a new server block. The held block goes back to the native library first,
        /// unless it is the very block being set, so setting the same pointer twice keeps it alive
        /// instead of releasing a block still in use.
        /// </summary>
        unsafe public void Reset(NativeTypes.SizedBlock16AP* ptr)
        {
            if (mPtr != ptr)
                Module1.Block_Release(mPtr);
            mPtr = ptr;
        }
    }

    public sealed partial class NativeSessionHandle
    {
        /// <summary>
        /// Sets the block and returns this handle, so a handle can be built and filled in one
        /// expression, as in new NativeSessionHandle().op_Assign(Module1.Block_Copy(session)).
        /// </summary>
        [SpecialName]
        unsafe public NativeSessionHandle op_Assign(NativeTypes.SizedBlock16AQ* ptr)
        {
            Reset(ptr);
            return this;
        }

        unsafe public void Reset(NativeTypes.SizedBlock16AQ* ptr)
        {
            if (mPtr != ptr)
                Module1.Block_Release(mPtr);
            mPtr = ptr;
        }
    }

    public sealed partial class RunningApplicationHandle
    {
        /// <summary>
        /// The pointer goes through the private Reset(long) overload, which casts it back. A long
        /// holds any pointer value, so the address is unchanged by the round trip.
        /// </summary>
        [SpecialName]
        unsafe public RunningApplicationHandle op_Assign(NativeTypes.SizedBlock16AO* ptr)
        {
            Reset((long)ptr);
            return this;
        }

        /// <summary>
        /// Same rule as the other handles: release the held block unless it equals the incoming
        /// one, then hold the incoming one.
        /// </summary>
        unsafe void Reset(long ptr)
        {
            if (mPtr != (NativeTypes.SizedBlock16AO*)ptr)
                Module1.Block_Release(mPtr);
            mPtr = (NativeTypes.SizedBlock16AO*)ptr;
        }
    }

    public sealed partial class StorageDriveHandle
    {
        [SpecialName]
        unsafe public StorageDriveHandle op_Assign(NativeTypes.SizedBlock16AR* ptr)
        {
            Reset((long)ptr);
            return this;
        }

        unsafe void Reset(long ptr)
        {
            if (mPtr != (NativeTypes.SizedBlock16AR*)ptr)
                Module1.Block_Release(mPtr);
            mPtr = (NativeTypes.SizedBlock16AR*)ptr;
        }
    }

    public sealed partial class UsbDeviceHandle
    {
        [SpecialName]
        unsafe public UsbDeviceHandle op_Assign(NativeTypes.SizedBlock16AS* ptr)
        {
            Reset((long)ptr);
            return this;
        }

        unsafe void Reset(long ptr)
        {
            if (mPtr != (NativeTypes.SizedBlock16AS*)ptr)
                Module1.Block_Release(mPtr);
            mPtr = (NativeTypes.SizedBlock16AS*)ptr;
        }
    }

    public sealed partial class NativeUpdateMgrHandle
    {
        /// <summary>
        /// Lets a caller that holds the address as a number share the pointer overload's release
        /// rule.
        /// </summary>
        unsafe public void Reset(long ptr) => Reset((NativeTypes.SizedBlock16AI*)ptr);

        unsafe public void Reset(NativeTypes.SizedBlock16AI* ptr)
        {
            if (mPtr != ptr)
                Module1.Block_Release(mPtr);
            mPtr = ptr;
        }
    }

    public sealed partial class RemoteContextHandle
    {
        /// <summary>
        /// Forwards to the pointer overload below, the same way NativeUpdateMgrHandle does.
        /// </summary>
        unsafe public void Reset(long ptr) => Reset((NativeTypes.SizedBlock16AT*)ptr);

        unsafe public void Reset(NativeTypes.SizedBlock16AT* ptr)
        {
            if (mPtr != ptr)
                Module1.Block_Release(mPtr);
            mPtr = ptr;
        }
    }
}

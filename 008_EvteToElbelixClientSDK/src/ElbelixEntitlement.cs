/*
 * Wraps a native launch item held in a NativeEntitlementHandle. IsFavorite and ClearRedirectUrls
 * pass the handle's native pointer to Interop calls, and Dispose releases the handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixEntitlement
        : IElbelixEntitlement, IDisposable
    {
        /// <summary>
        /// Owns the native launch item and is disposed only through Dispose(true).
        /// </summary>
        readonly NativeEntitlementHandle mLaunchItem;

        public virtual string BrokerUrl
        {
            set { }
        }

        public virtual SecureString DSpecToken
        {
            set { }
        }

        public unsafe virtual bool IsFavorite
        {
            [param : MarshalAs(UnmanagedType.U1)]
            set
            {
                // GC.KeepAlive after the call keeps this wrapper, and so its handle, reachable
                // until the native call has returned.
                Interop.LaunchItem_SetIsFavorite(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe virtual void ClearRedirectUrls()
        {
            Interop.LaunchItem_ClearRedirectUrl(mLaunchItem.op_MemberSelection());
            GC.KeepAlive(this);
        }

        //
        // from IDisposable
        //

        public void Initialize()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released here.
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    mLaunchItem.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

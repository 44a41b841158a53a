/*
 * Holds a connection handle and releases it only through Dispose(). Close has an empty body and
 * does not touch the handle.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// EvteTo Elbelix connection, typically representing a Elbelix Connection server.
    /// </summary>
    public partial class ElbelixConnection : IDisposable
    {
        private readonly ConnectionHandle mCdk;

        public void Close()
        {            
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released, so the handle is freed only by an
            // explicit Dispose() call.
            if (!disposing)
            {
                return;
            }

            try
            {
            }
            finally
            {
                // The handle's disposal sits in finally, so it runs even if the try block throws.
                mCdk.Dispose();
            }
        }
        #region IDisposable interface members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

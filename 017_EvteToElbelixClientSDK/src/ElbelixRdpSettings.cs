/*
 * Holds an RDP session and releases it when Dispose() is called. Apply has an empty body.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// EvteTo Elbelix RDP settings.
    /// </summary>
    public class ElbelixRdpSettings : IDisposable
    {
        private readonly RdpSession mSession;

        public void Apply()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released.
            if (!disposing)
            {
                return;
            }

            try {
            }
            finally
            {
                // The session's disposal sits in finally, so it runs even if the try block throws.
                mSession.Dispose();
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

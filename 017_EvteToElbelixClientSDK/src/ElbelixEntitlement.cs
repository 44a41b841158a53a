/*
 * Wraps a launch item for a desktop or application entitlement. The favorite flag and redirect-URL
 * clearing are passed straight to the native instance. Monitors are copied out into a managed
 * list, and disposal releases the launch item. IsPrelaunch always reports false.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// Represents an entitlement of a EvteTo Elbelix desktop or application.
    /// </summary>
    public class ElbelixEntitlement : IElbelixEntitlement, IDisposable
    {
        private readonly LaunchItem mLaunchItem;

        /// <summary>
        /// param: <code>isFavorite</code> Whether this entitlement is a favorite
        /// </summary>
        public virtual bool IsFavorite
        {
            // The property is write-only. The value is marshalled as a one-byte boolean and
            // forwarded to SetFavorite.
            [param: MarshalAs(UnmanagedType.U1)]
            set => this.mLaunchItem.Instance.SetFavorite(value);
        }

        /// <summary>
        /// return: {@code true} if this entitlement object is a pre-launched object; {@code false} if not
        /// </summary>
        public virtual bool IsPrelaunch
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => false;
        }

        /// <summary>
        /// return: the monitors of this entitlement
        /// </summary>
        public virtual IList<int> Monitors
        {
            get
            {
                // Each read builds a new list, so adding or removing items in it never changes the
                // native monitors.
                var result = new List<int>();

                unsafe
                {
                    var monitors = this.mLaunchItem.Instance.mMonitors;
                    var begin = monitors.begin();
                    var end = monitors.end();

                    // Walks the native sequence from begin to end. Monitors 0 and 2 give [0, 2],
                    // and an empty sequence gives an empty list.
                    for (; begin != end; ++begin)
                        result.Add(*begin);
                }

                return result;
            }
        }

        /// <summary>
        /// This function clears all the redirected URLs, if any.
        /// </summary>
        public virtual void ClearRedirectUrls()
        {
            // The URLs are cleared on the native instance itself, so every later read through this
            // launch item sees none.
            this.mLaunchItem.Instance.ClearRedirectUrls();
        }

        public void Refresh()
        {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released, so the launch item is freed only by an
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
                // Placing this in finally means the launch item is released even if the try block
                // throws.
                mLaunchItem.Dispose();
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

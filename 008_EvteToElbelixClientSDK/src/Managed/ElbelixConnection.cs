using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    public partial class ElbelixConnection
    {
        /// <summary>
        /// Goes on with the connection that a certificate error held back; false when the
        /// connection is no longer held.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Proceed()
        {
            return NativeMethods.Connection_Proceed(mCdk);
        }
    }
}

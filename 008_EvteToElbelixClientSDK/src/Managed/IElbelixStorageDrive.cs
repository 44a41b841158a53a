/*
 * Contract for a client drive that can be redirected into a session: its name, description and
 * sharing state, Connect and Disconnect that return whether the native call succeeded, and
 * Connected and Disconnected events.
 */
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>A client drive that can be redirected into a session.</summary>
    public interface IElbelixStorageDrive
    {
        string Name { get; }

        string Description { get; }

        ElbelixStorageDriveState State { get; }

        ElbelixEventT<IElbelixStorageDrive> Connected { get; }

        ElbelixEventT<IElbelixStorageDrive> Disconnected { get; }

        [return: MarshalAs(UnmanagedType.U1)]
        bool Connect();

        [return: MarshalAs(UnmanagedType.U1)]
        bool Disconnect();
    }
}

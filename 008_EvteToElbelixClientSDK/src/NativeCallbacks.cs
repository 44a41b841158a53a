/*
 * The callback holders' missing members: the constructors that take the managed callback and
 * start an empty registration token, and the release routines (Unregister) their Dispose
 * and Destroy call. Releasing unregisters the callback from the native object it was handed to
 * (ServerEventCallback) and drops the delegate.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ServerEventCallback
    {
        public ServerEventCallback(ElbelixServer.EventCallbackDelegate callback)
        {
            delegation = callback;
            token = new TokenHandle();
        }

        private unsafe void Unregister()
        {
            if (token != null && token.Object != System.IntPtr.Zero)
                NativeMethods.Server_SetEventCallback((evteto.elbelix.client.@internal.Server*)token.Object, null, null).Dispose();
        }
    }

    internal partial class SessionEventCallback
    {
        public SessionEventCallback(ElbelixSession.EventCallbackDelegate callback)
        {
            delegation = callback;
            token = new TokenHandle();
        }

        private unsafe void Unregister()
        {
            if (token != null && token.Object != System.IntPtr.Zero)
                NativeMethods.Session_SetEventCallback((evteto.elbelix.client.@internal.Session*)token.Object, null, null).Dispose();
        }
    }

    internal partial class UpdaterEventCallback
    {
        public UpdaterEventCallback()
        {
            token = new TokenHandle();
        }

        private void Unregister()
        {
        }
    }

    internal partial class LoggerEventCallback
    {
        public LoggerEventCallback(ElbelixLoggerInt.LoggerDelegate callback)
        {
            delegation = callback;
            token = new TokenHandle();
        }

        private void Unregister()
        {
        }
    }
}

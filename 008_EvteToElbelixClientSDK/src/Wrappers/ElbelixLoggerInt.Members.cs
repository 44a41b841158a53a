/*
 * IElbelixLogger.Init, which ElbelixLoggerInt (VDMExpItf.cs) leaves out: keeps the caller's logger,
 * makes the native callback that OnLoggerCallback answers and hands it to the native logger with
 * the level and count limits. Exit detaches it again.
 */
using System;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixLoggerInt
    {
        public virtual unsafe void Init(ElbelixLogLevel minLevel, int maxDebugLogs, ElbelixLoggerDelegate logger)
        {
            // A second Init replaces the callback made by the first.
            if (mCallback != null)
                ReleaseCallback();
            mLogger = logger;
            mCallback = new LoggerEventCallback(OnLoggerCallback);
            Interop.Logger_Init(Module1.amh(), (HzLogLevel)minLevel, maxDebugLogs, mCallback.GetFunction());
            GC.KeepAlive(this);
        }
    }
}

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// Interface for implementing a Elbelix Logger.
    /// IElbelixLogger should be initialized before invoked other methods in elbelix_client_sdk.
    /// IElbelixLogger should be uninitialized after invoking other methods in elbelix_client_sdk.
    /// </summary>
    public interface IElbelixLogger
    {
        /// <summary>
        /// Elbelix logger instance initialization
        /// </summary>
        /// <param name="minLevel">The minimum log level that will be passed to the logger call-back function</param>
        /// <param name="maxDebugLogs">The maximum number of debug logs</param>
        /// <param name="logger">log call-back function</param>
        void Init(ElbelixLogLevel minLevel, int maxDebugLogs, ElbelixLoggerDelegate logger);

        /// <summary>
        /// Elbelix logger instance deinitialization
        /// </summary>
        void Exit();
    }
}

/*
 * Converts log levels between the SDK's level enum and Microsoft.Extensions.Logging's LogLevel in
 * both directions.
 */
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class LogLevelExtensions
    {
        public static LogLevel ToLogLevel(this ElbelixLogLevel loglevel)
        {
            // The SDK has two levels finer than Debug, Verb and Trace, and both collapse to Trace;
            // Fatal becomes Critical, and unmatched values are logged as Information.
            return loglevel switch
            {
                ElbelixLogLevel.Verb => LogLevel.Trace,
                ElbelixLogLevel.Trace => LogLevel.Trace,
                ElbelixLogLevel.Debug => LogLevel.Debug,
                ElbelixLogLevel.Info => LogLevel.Information,
                ElbelixLogLevel.Warn => LogLevel.Warning,
                ElbelixLogLevel.Error => LogLevel.Error,
                ElbelixLogLevel.Fatal => LogLevel.Critical,
                _ => LogLevel.Information
            };
        }

        public static ElbelixLogLevel ToSdkLogLevel(this LogLevel logLevel)
        {
            // Trace maps back to Verb, so an SDK Trace comes back as Verb after a round trip;
            // LogLevel.None and other unmatched values become Info.
            return logLevel switch
            {
                LogLevel.Trace => ElbelixLogLevel.Verb,
                LogLevel.Debug => ElbelixLogLevel.Debug,
                LogLevel.Information => ElbelixLogLevel.Info,
                LogLevel.Warning => ElbelixLogLevel.Warn,
                LogLevel.Error => ElbelixLogLevel.Error,
                LogLevel.Critical => ElbelixLogLevel.Fatal,
                _ => ElbelixLogLevel.Info
            };
        }
    }
}

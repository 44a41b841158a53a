using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class LogLevelExtensions
    {
        public static LogLevel ToLogLevel(this ElbelixLogLevel loglevel)
        {
            return loglevel switch
            {
                ElbelixLogLevel.None => LogLevel.Trace,
                ElbelixLogLevel.Verbose => LogLevel.Trace,
                ElbelixLogLevel.Debug => LogLevel.Debug,
                ElbelixLogLevel.Information => LogLevel.Information,
                ElbelixLogLevel.Warning => LogLevel.Warning,
                ElbelixLogLevel.Error => LogLevel.Error,
                ElbelixLogLevel.Critical => LogLevel.Critical,
                _ => LogLevel.Information
            };
        }

        public static ElbelixLogLevel ToSdkLogLevel(this LogLevel logLevel)
        {
            return logLevel switch
            {
                LogLevel.Trace => ElbelixLogLevel.Verbose,
                LogLevel.Debug => ElbelixLogLevel.Debug,
                LogLevel.Information => ElbelixLogLevel.Information,
                LogLevel.Warning => ElbelixLogLevel.Warning,
                LogLevel.Error => ElbelixLogLevel.Error,
                LogLevel.Critical => ElbelixLogLevel.Critical,
                _ => ElbelixLogLevel.Information
            };
        }
    }
}

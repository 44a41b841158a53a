/*
 * Read-only logging settings: a LogLevel, a VerbeAll flag and a nullable MaxDebugLogs count.
 */
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface ILogConfig
    {
        LogLevel LogLevel { get; }
        bool VerbeAll { get; }
        int? MaxDebugLogs { get; }
    }
};

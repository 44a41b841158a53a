using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace EvteTo.Elbelix.Client.Infra
{
    /// <summary>
    /// Entry point of the logging wrapper: logger.For().Info("...{arg}", arg) writes through the
    /// Microsoft.Extensions.Logging logger, tagged with the calling member or the given name.
    /// </summary>
    public static class LoggerExtensions
    {
        public static LogWriter For(this ILogger logger, [CallerMemberName] string name = null)
        {
            return new LogWriter(logger, name);
        }
    }

    /// <summary>
    /// Writes message templates at one level each; the name is put in front as "[name] " and the
    /// template's own placeholders are kept for structured logging.
    /// </summary>
    public readonly struct LogWriter
    {
        private readonly ILogger logger;
        private readonly string prefix;

        public LogWriter(ILogger logger, string name)
        {
            this.logger = logger;
            prefix = string.IsNullOrEmpty(name) ? string.Empty : "[" + name + "] ";
        }

        public void Trace(string template, params object[] args) => Write(LogLevel.Trace, null, template, args);

        public void Debug(string template, params object[] args) => Write(LogLevel.Debug, null, template, args);

        public void Info(string template, params object[] args) => Write(LogLevel.Information, null, template, args);

        public void Warn(string template, params object[] args) => Write(LogLevel.Warning, null, template, args);

        public void Error(string template, params object[] args) => Write(LogLevel.Error, null, template, args);

        public void Exception(Exception exception, string template, params object[] args) => Write(LogLevel.Error, exception, template, args);

        private void Write(LogLevel level, Exception exception, string template, object[] args)
        {
            logger?.Log(level, exception, prefix + template, args);
        }
    }
}

/*
 * Builds the client's Serilog-backed logger factory from registry and group-policy values, writing
 * to one file per process, named by start time and process ID. The constructor resolves the level
 * and the log directory, falling back to local app data, then creates the level switch, the
 * factory and the "client" logger, in that order. RegisterTypes later exposes these to the Prism
 * container. ApplyLoggingPolicies prunes old log and backup files by count and age, and
 * BackupLogFile copies the current log beside itself as a .bak file. The verbosity is held in a
 * static field, so all instances share it.
 */
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra;
using Prism.Ioc;
using Serilog;
using Serilog.Core;
using Serilog.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace EvteTo.Elbelix.Client.UI.Config
{
   public class LogConfig : ILogConfig
   {
      private const string VdmRegistry = "EvteTo, Inc.\\EvteTo VDM";
      private const string LogRegistry = VdmRegistry + "\\Log";

      private enum LegacyLogLevel
      {
         Default = 0,
         All = 1,
         Trace = 2,
         Debug = 3,
         Info = 4,
         Warn = 5,
         Error = 6,
         Fatal = 7,
      }

      /// <summary>
      /// Static, so each construction overwrites the level that every instance's LogLevel and
      /// VerbeAll read.
      /// </summary>
      private static LegacyLogLevel legacyLogLevel;

      /// <summary>
      /// Get the path of the log file.
      /// </summary>
      public string LogFile { get; private set; }

      public LogLevel LogLevel
      {
         get
         {
            // Shifts the legacy scale down by two onto LogLevel: Trace 2 becomes Trace 0, Info 4
            // becomes Information 2 and Fatal 7 becomes Critical 5. Default and All fall below
            // zero, which VerbeAll reports.
            return (LogLevel)legacyLogLevel - 2;
         }
      }

      public bool VerbeAll
      {
         get
         {
            // True only for Default and All, the two legacy values below Trace.
            return legacyLogLevel < LegacyLogLevel.Trace;
         }
      }

      /// <summary>
      /// Count of maximum debug log file sets. Null if unspecified.
      /// </summary>
      public int? MaxDebugLogs
      {
         get
         {
            // Only the policy handle is cached; its value is read again on every access.
            maxDebugLogs ??= groupPolicyFactory.Create(LogRegistry, "MaxDebugLogs", RegScope.ALL);
            return maxDebugLogs.GetValue<int>();
         }
      }

      /// <summary>
      /// Maximum kept days of debug logs. Null if unspecificed.
      /// </summary>
      public int? MaxDaysKept
      {
         get
         {
            return groupPolicyFactory.Create(LogRegistry, "MaxDaysKept", RegScope.ALL).GetValue<int>();
         }
      }

      public string LogFileDirectory
      {
         get
         {
            return groupPolicyFactory
                  .Create(LogRegistry, "LogFileDirectory", RegScope.ALL).GetValue();
         }
      }

      /// <summary>
      /// Get the logger.
      /// </summary>
      public ILogger Logger { get; private set; }

      /// <summary>
      /// Gets or sets log events may be suppressed if less than minimal level in the logger configure.
      /// </summary>
      public LogLevel MinimumLevel
      {
         get
         {
            return LevelConvert.ToExtensionsLevel(loggingLevelSwitch.MinimumLevel);
         }

         set
         {
            loggingLevelSwitch.MinimumLevel = LevelConvert.ToSerilogLevel(value);
         }
      }

      /// <summary>
      /// Construct the log configuration.
      /// </summary>
      /// <param name="groupPolicyFactory"></param>
      /// <param name="fileService"></param>
      /// <param name="systemEnvironment"></param>
      public LogConfig(IGroupPolicyFactory groupPolicyFactory, IFileService fileService, ISystemEnvironment systemEnvironment)
      {
         // Must be assigned before GetLegacyLogLevel, which reads policy through it.
         this.groupPolicyFactory = groupPolicyFactory;
         LogConfig.legacyLogLevel = GetLegacyLogLevel();
         this.fileService = fileService;
         this.systemEnvironment = systemEnvironment;

         // The zero-padded timestamp makes file names sort in start order, which the name ordering
         // in ApplyLoggingPolicies relies on; the process ID separates clients started in the same
         // second.
         logFileName = $"evteto-elbelix-viewclient-{DateTime.Now:yyyy-MM-dd-HHmmss}-{systemEnvironment.ProcessId}.txt";
         // if specified log directory can't be initialized, use current user's appdata directory.
         if (fileService.CreateDirectory(LogFileDirectory))
         {
            logFileDir = LogFileDirectory;
         }
         else
         {
            var appDataLogDir = systemEnvironment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, ["EvteTo", "VDM", "logs"]);

            // If this throws, logFileDir stays null and ApplyLoggingPolicies then returns without
            // pruning.
            try
            {
               fileService.CreateDirectory(appDataLogDir);
               logFileDir = appDataLogDir;
            }
            catch (Exception)
            {
               // Just ignore the error as it doesn't hurt too much if we are not able to create the log file.
            }
         }

         LogFile = Path.Join(logFileDir, logFileName);

         // The switch must exist before CreateLoggerFactory, whose configuration binds to it, and
         // LogFile must already be set for the file sink.
         loggingLevelSwitch = new LoggingLevelSwitch(LevelConvert.ToSerilogLevel(LogLevel));
         loggerFactory = CreateLoggerFactory(LogLevel);
         Logger = loggerFactory.CreateLogger("client");
         var proc = Process.GetCurrentProcess();
         Logger.LogInformation(
            "Log for {process} pid = {pid} version = {version} runtime = {runtime}, start at {starttime}.",
             proc.ProcessName, proc.Id, proc.MainModule.FileVersionInfo.ProductVersion, systemEnvironment.Version, proc.StartTime.ToString("HH:mm:ss.fff"));
      }

      /// <summary>
      /// Register types to the container.
      /// </summary>
      public void RegisterTypes()
      {
         // The open generic ILogger<> resolves through the ILoggerFactory registered below;
         // Container comes from ContainerLocator, so this must run after Prism has set that up.
         Container.Register(typeof(ILogger<>), typeof(Logger<>));
         Container.RegisterInstance<ILogger>(Logger);
         Container.RegisterInstance<ILoggerFactory>(loggerFactory);
      }

      public Microsoft.Extensions.Logging.ILogger CreateLogger(string name)
      {
         return loggerFactory.CreateLogger(name);
      }

      private IContainerExtension Container => container ??= ContainerLocator.Current;

      /// <summary>
      /// Starts from the LogLevel value, or Info if it is absent. TraceEnabled lowers it to at most
      /// Trace; otherwise DebugEnabled lowers it to at most Debug. Math.Min keeps a more verbose
      /// setting: Warn (5) with DebugEnabled gives Debug (3), while All (1) with TraceEnabled stays
      /// All.
      /// </summary>
      private LegacyLogLevel GetLegacyLogLevel()
      {
         var logLevel = (int)groupPolicyFactory.Create(VdmRegistry, "LogLevel", RegScope.ALL).GetValue<LegacyLogLevel>(LegacyLogLevel.Info);

         var traceEnabled = groupPolicyFactory.Create(VdmRegistry, "TraceEnabled", RegScope.ALL).GetValue<bool>(false);
         if (traceEnabled == true)
         {
            logLevel = Math.Min((int)LegacyLogLevel.Trace, logLevel);
         }
         else
         {
            var debugEnabled = groupPolicyFactory.Create(VdmRegistry, "DebugEnabled", RegScope.ALL).GetValue<bool>(false);
            if (debugEnabled == true)
            {
               logLevel = Math.Min((int)LegacyLogLevel.Debug, logLevel);
            }
         }

         return (LegacyLogLevel)logLevel;
      }

      private ILoggerFactory CreateLoggerFactory(LogLevel minLevel)
      {
         // The switch sets the effective level, so MinimumLevel can change it at runtime, while
         // sources under the Microsoft namespace stay at Warning. The two enrichers supply the
         // thread and context properties that the output template prints.
         return new SerilogLoggerFactory(
            new LoggerConfiguration()
            .MinimumLevel.ControlledBy(loggingLevelSwitch)
            .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
            .WriteTo.File(path: LogFile,
               // always log all to file because VDMLogLevel might change after file logger was created
               restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
               outputTemplate: "{Timestamp:yyyy-MM-ddTHH:mm:ss.fffzzz} {Level:u4} ({ThreadId:D2}) [{SourceContext}] {MemberName}:{LineNumber} {Message}{NewLine}{Exception}")
               .Enrich.WithThreadId()
            .Enrich.FromLogContext()
            .CreateLogger());
      }

      public void ApplyLoggingPolicies()
      {
         if (logFileDir == null)
            return;

         // Defaults of 10 files and 7 days apply when policy is unset; the logged values are those
         // before the floors below.
         var maxArchives = MaxDebugLogs ?? 10;
         var maxDaysKept = MaxDaysKept ?? 7;
         Logger.For().Info("Applying loging policies: maxArchives = {MaxArchives}, maxDaysKept = {MaxDaysKept}.", maxArchives, maxDaysKept);
         var diLog = new DirectoryInfo(logFileDir);

         // Floors at two files and one day, so a policy of 0 still keeps two files per pattern,
         // the newest usually being the current log.
         maxArchives = maxArchives < 2 ? 2 : maxArchives;
         maxDaysKept = maxDaysKept < 1 ? 1 : maxDaysKept;

         // Logs and backups are pruned separately, each sorted by name and therefore oldest first.
         RemoveOldFiles(maxArchives, maxDaysKept, diLog.EnumerateFileSystemInfos("evteto-elbelix-viewclient-*.txt").OrderBy(fi => fi.Name).ToList());
         RemoveOldFiles(maxArchives, maxDaysKept, diLog.EnumerateFileSystemInfos("evteto-elbelix-viewclient-*.txt.bak").OrderBy(fi => fi.Name).ToList());
      }

      public void BackupLogFile()
      {
         try
         {
            // Overwrites any earlier backup of this same log; the backup is later pruned along
            // with the other .bak files.
            var backupFileName = LogFile + ".bak";
            Logger.For().Info("Backup log file to {fileName}", backupFileName);
            fileService.Copy(LogFile, backupFileName, true);
         }
         catch (Exception e)
         {
            Logger.For().Error("Failed to backup log file: {error}", e.Message);
         }
      }

      /// <summary>
      /// Deletes from the front of the oldest-first list while it holds more than maxArchives
      /// entries or its first entry was last written more than maxDaysKept days ago. With 12 files
      /// and a limit of 10, the two oldest go first, then the age test continues with the next one.
      /// An empty list ends the loop because the null comparison is false.
      /// </summary>
      private void RemoveOldFiles(int maxArchives, int maxDaysKept, List<FileSystemInfo> files)
      {
         var now = DateTime.Now;
         while (files.Count() > maxArchives || files.FirstOrDefault()?.LastWriteTime.AddDays(maxDaysKept) < now)
         {
            try
            {
               fileService.Delete(files.FirstOrDefault()?.FullName);
            }
            catch (Exception e)
            {
               Logger.For().Warn("{Exception}", e.Message);
            }
            finally
            {
               // Removed from the list even when deletion fails, so the loop always advances and
               // ends.
               files.RemoveAt(0);
            }
         }
      }

      private readonly ILoggerFactory loggerFactory;
      private readonly IFileService fileService;
      private IGroupPolicy maxDebugLogs;
      private readonly ISystemEnvironment systemEnvironment;
      private readonly IGroupPolicyFactory groupPolicyFactory;
      private readonly LoggingLevelSwitch loggingLevelSwitch;
      private readonly string logFileName;
      /// <summary>
      /// Null when no log directory could be created.
      /// </summary>
      private readonly string logFileDir;

      /// <summary>
      /// Container
      /// </summary>
      private IContainerExtension container;
   }
}

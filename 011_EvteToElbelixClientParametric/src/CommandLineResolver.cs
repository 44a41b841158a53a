/*
 * Turns the process arguments into an Options object with System.CommandLine, stores it on a
 * ParametricPreference and runs the parametric pipeline, whose exit code is written back to that
 * preference. The parser's options come by reflection from the CliOptionAttribute on each Options
 * property, and the builder and the list of primary option names are made on first use and kept.
 * Resolve canonicalizes the arguments and calls ResolveInternal, which parses them and runs
 * Handle. When a File option is given, Handle reads more arguments from that file, puts them
 * before the start arguments and parses again in nested mode.
 */
using System;
using System.Collections.Generic;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using Windows.Win32;
using IFileService = EvteTo.Elbelix.Client.Contracts.IFileService;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// Represents the command line resolver.
    /// </summary>
    /// <param name="app">The core application.</param>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="clientService">The client service.</param>
    /// <param name="serverService">The server service.</param>
    /// <param name="monitorService">The monitor service.</param>
    /// <param name="processIdentity">The process identity.</param>
    /// <param name="localizer">The localizer.</param>
    /// <param name="supportInformation">The support information.</param>
    /// <param name="parametricPipeline">The parametric pipeline.</param>
    /// <param name="fileService">The file service.</param>
    internal class CommandLineResolver(
        IApplication app,
        IEventAggregator eventAggregator,
        IClientService clientService,
        IServerService serverService,
        IMonitorService monitorService,
        IProcessIdentity processIdentity,
        IStringLocalizer localizer,
        ISupportInformation supportInformation,
        IParametricPipeline parametricPipeline,
        IFileService fileService) : IParametricResolver
    {
        private readonly IApplication app = app;
        private readonly IGroupPolicies groupPolicies = app.Policies;
        private readonly IPreference preference = app.Preference;
        private readonly ILogger logger = app.GetLogger<CommandLineResolver>();
        private readonly IEventAggregator eventAggregator = eventAggregator;
        private readonly IClientService clientService = clientService;
        private readonly IServerService serverService = serverService;
        private readonly IMonitorService monitorService = monitorService;
        private readonly IProcessIdentity processIdentity = processIdentity;
        private readonly IStringLocalizer localizer = localizer;
        private readonly IParametricPipeline parametricPipeline = parametricPipeline;
        private readonly ISupportInformation supportInformation = supportInformation;
        private readonly IFileService fileService = fileService;
        private CommandLineBuilder? builder;
        private List<string>? formalArgList;

        private CommandLineBuilder CreateBuilder<T>(string? description = null)
        {
            // The root command is named after the current process, response files are turned off
            // so an argument starting with @ is parsed as written, and UseDefaults adds the
            // standard help and error handling.
            var builder = new CommandLineBuilder(new Command(Process.GetCurrentProcess()?.ProcessName, description))
                .ParseResponseFileAs(ResponseFileHandling.Disabled)
                .UseDefaults();
            // Credential options are hidden only when the policy equals false; hidden options are
            // still parsed, just left out of the help output.
            bool hideCredentialArgument = groupPolicies.AllowCmdLineCredentials == false;

            foreach (var property in typeof(T).GetProperties())
            {
                if (property.GetCustomAttribute<CliOptionAttribute>() is CliOptionAttribute argument)
                {
                    if (hideCredentialArgument && argument.IsCredential)
                    {
                        argument.IsHidden = true;
                    }

                    // Each attributed property becomes one option, reachable as -name, --name or
                    // /name for its name and every alias.
                    builder.Command.Add(argument.GetOption(property.PropertyType));
                }
            }

            return builder;
        }

        /// <summary>
        /// Collects just the primary Name of each attributed Options property, without aliases, as
        /// the reference list for CanonicalizeOption.
        /// </summary>
        private static List<string> BuildFormalArgList()
        {
            var formalArgList = new List<string>();
            var properties = typeof(Options).GetProperties();

            foreach (var property in properties)
            {
                if (property.GetCustomAttribute<CliOptionAttribute>() is CliOptionAttribute argument)
                {
                    formalArgList.Add(argument.Name);
                }
            }

            return formalArgList;
        }

        /// <inheritdoc/>
        public void Resolve(string[] args, ParametricPreference result)
        {
            // A console is attached only for a startup resolution, and the using declaration
            // detaches it when Resolve returns, after the pipeline has run.
            using var console = result.IsStartup ? new ConsoleHelper(logger) : null;

            result.ParametricType = ParametricType.CLI;

            formalArgList ??= BuildFormalArgList();
            for (int i = 0; i < args.Length; i++)
            {
                // Rewritten in place, so the caller's array holds the canonical forms afterwards.
                args[i] = args[i].CanonicalizeOption(formalArgList);
            }

            ResolveInternal(args, result, (console, options) => Handle(console, options, result, false));
        }

        private void Handle(IConsole console, Options options, ParametricPreference result, bool nested)
        {
            if (result.ExitCode.HasValue)
            {
                // Fast path if already determined
                return;
            }

            // The nested flag keeps a File option met again in the second parse from being
            // followed, so the file is read at most once.
            if (!nested && !string.IsNullOrWhiteSpace(options.File))
            {
                // Null means the file is missing or blank, or could not be read or split.
                var fileArgs = ParseArgsFromFile(options.File)!;
                logger.For().Debug("Read and formalize additional {count} command line parameters from {file}", fileArgs?.Length, options.File);
                if (fileArgs?.Any() == true)
                {
                    formalArgList ??= BuildFormalArgList();
                    for (int i = 0; i < fileArgs.Length; i++)
                    {
                        fileArgs[i] = fileArgs[i].CanonicalizeOption(formalArgList);
                    }

                    // File arguments come first, so a file with two tokens and three start
                    // arguments gives a five-token parse; the outer options are then dropped and
                    // only this nested parse reaches the pipeline.
                    ResolveInternal([.. fileArgs, .. result.StartArgs], result, (c, o) => Handle(c, o, result, true));
                    return;
                }

                // A File option that names a missing, empty or unreadable file ends with
                // InvalidArguments.
                result.ExitCode = ExitCode.InvalidArguments;
                return;
            }

            options.PrintOptions(logger, ParametricType.CLI);

            // Because the password and smart card PIN may appear in the command line, remove them if it is not allowed.
            if (groupPolicies.AllowCmdLineCredentials == false)
            {
                // Cleared after parsing, so credentials typed on the command line never reach the
                // pipeline while the policy forbids them.
                options.Password = null;
                options.SmartCardPIN = null;
            }

            result.SetOptions(options);
            result.ExitCode = parametricPipeline.Invoke(result);
        }

        private void ResolveInternal(string[] args, ParametricPreference result, Action<IConsole, Options> handler)
        {
            builder ??= CreateBuilder<Options>("EvteTo Elbelix Client");

            bool handled = false;
            // Replaced on every call so the callback and the handled flag belong to this parse; a
            // nested ResolveInternal run from inside Handle swaps it while the outer invocation is
            // still running.
            builder.Command.Handler = CommandHandler.Create((IConsole console, Options options) =>
            {
                handled = true;
                handler(console, options);
            });

            var parseResult = builder.Build().Parse(args);
            // Each parse error is logged and the exit code set to InvalidArguments, and the result
            // is still invoked below so error and help text can be printed.
            if (parseResult?.Errors.Count > 0)
            {
                result.ExitCode = ExitCode.InvalidArguments;
                parseResult.Errors.ToList().Select(e => e.Message).ToList()
                    .ForEach(msg => logger.For().Error("Option parsing failed: {ErrorMsg}", msg));
            }

            // Still need to call Wait for this method to print help information
            parseResult.InvokeAsync().Wait();

            if (!handled)
            {
                // When no handler ran, such as for help or a parse error, a missing exit code
                // becomes OK and an error code set earlier is kept.
                if (result.ExitCode == null)
                {
                    logger.For().Info("The client will exit as no further action can be performed.");
                    result.ExitCode = ExitCode.OK;
                }
            }
        }

        private unsafe string[]? ParseArgsFromFile(string fileName)
        {
            if (!fileService.FileExists(fileName))
            {
                return null;
            }

            IntPtr argv = IntPtr.Zero;
            try
            {
                // Line breaks become spaces so the whole file reads as one command line; \r\n is
                // replaced first so a Windows line end gives a single space.
                string? commandLine = fileService.ReadAllText(fileName).Replace("\r\n", " ");
                commandLine = commandLine.Replace("\n", " ");

                if (string.IsNullOrWhiteSpace(commandLine))
                {
                    return null;
                }

                // CommandLineToArgv splits the text with the Windows quoting rules and returns an
                // array of argc string pointers in one allocated block.
                argv = (IntPtr)PInvoke.CommandLineToArgv(commandLine, out var argc);
                commandLine = null;
                if (argc > 0)
                {
                    var args = new string[argc];
                    for (int i = 0; i < argc; ++i)
                    {
                        // The i-th pointer lies i * IntPtr.Size bytes into the array, for example
                        // 16 bytes for the third entry in a 64-bit process.
                        var ptr = Marshal.ReadIntPtr(argv, i * IntPtr.Size);
                        args[i] = Marshal.PtrToStringUni(ptr)!;
                    }

                    return args;
                }
            }
            catch (Exception ex)
            {
                logger.For().Exception(ex, "Failed to parse file command:");
            }
            finally
            {
                // Frees the block CommandLineToArgv allocated, on return and on exception alike.
                PInvoke.LocalFree(argv);
            }

            return null;
        }
    }
}

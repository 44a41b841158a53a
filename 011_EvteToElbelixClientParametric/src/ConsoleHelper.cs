/*
 * Attaches the process to its parent's console when constructed and releases the console when
 * disposed, so Console output during startup can reach the terminal that launched it.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Infra;
using Windows.Win32;
using Windows.Win32.System.Console;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// Helper class for console.
    /// </summary>
    public class ConsoleHelper : IDisposable
    {
        private readonly ILogger logger;
        private bool attached = false;

        /// <summary>
        /// Gets a value indicating whether the console is attached.
        /// </summary>
        public bool IsAttached => attached || PInvoke.GetConsoleWindow() != IntPtr.Zero;

        private void AttachConsole()
        {
            // Read before attaching so an existing standard output handle, such as a redirect to a
            // file, can be put back afterwards.
            var stdout = PInvoke.GetStdHandle(STD_HANDLE.STD_OUTPUT_HANDLE);

            // The argument -1 asks AttachConsole for the parent process's console; on failure
            // nothing changes and attached stays false.
            if (PInvoke.AttachConsole(
                unchecked((uint)-1)))
            {
                logger.For().Info("Attached to parent console.");
                attached = true;

                if (stdout != IntPtr.Zero &&
                    PInvoke.SetStdHandle(STD_HANDLE.STD_OUTPUT_HANDLE, stdout))
                {
                    logger.For().Info("The stdout has been redirected.");
                    // Console.Out is rebuilt over the restored handle with AutoFlush so each write
                    // appears at once.
                    Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
                }
                else
                {
                    Console.WriteLine();
                }
            }
        }

        private void DetachConsole()
        {
            // IsAttached is also true when the process already has a console window of its own, so
            // FreeConsole runs then as well.
            if (IsAttached)
            {
                logger.For().Info("Detached from parent console.");

                PInvoke.FreeConsole();
                attached = false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsoleHelper" /> class.
        /// </summary>
        /// <param name="logger">The application logger.</param>
        public ConsoleHelper(ILogger logger)
        {
            this.logger = logger;
            AttachConsole();
        }

        /// <inheritdoc/>
        public void Dispose() => DetachConsole();
    }
}

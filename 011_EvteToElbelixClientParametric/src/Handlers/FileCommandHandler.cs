using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Windows.Sdk;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Parametric.Handlers
{
    internal class FileCommandHandler : Handler<Options>
    {
        private ILogger logger;
        private string fileName;

        public FileCommandHandler(ILogger logger)
        {
            this.logger = logger;
        }

        private protected override bool Handle(Options options, bool selfSender)
        {
            fileName = options?.File;
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            var args = ParseFileArgument(fileName);

            if (args == null)
            {
                return false;
            }

            options.StartArgs = args.Concat(options.StartArgs).ToArray();
            return true;
        }

        /// <summary>
        /// Converts the command line file to parameter array similar to command line parameters.
        /// Uses CommandLineToArgv native method to convert file contents to parameter array.
        /// CommandLineToArgv handles quoted strings as single parameters. However here we are 
        /// replacing \r and \n to space. This is because CommandLineToArgv drops \r\n if it
        /// is inside a quoted string. Problem is not there with \n but since it is coming like
        /// that replacing both \r and \n to space.
        /// </summary>
        /// <param name="fileName">File name for the command line parameters.</param>
        /// <returns>similar to pre converted command line parameters.</returns>
        private unsafe string[] ParseFileArgument(string fileName)
        {
            nint argv = IntPtr.Zero;
            try
            {
                var cmdLine = File.ReadAllText(fileName).Replace("\r\n", " ");
                cmdLine = cmdLine.Replace("\n", " ");
                if (string.IsNullOrWhiteSpace(cmdLine))
                {
                    return null;
                }
                argv = (IntPtr)PInvoke.CommandLineToArgv(cmdLine, out var nArgs);
                cmdLine = null;
                if (nArgs > 0)
                {
                    var args = new string[nArgs];
                    for (int i = 0; i < nArgs; i++)
                    {
                        var ptr = Marshal.ReadIntPtr(argv, i * IntPtr.Size);
                        args[i] = Marshal.PtrToStringUni(ptr);
                    }
                    return args;
                }
            }
            catch (Exception e)
            {
                logger.For().Exception(e, "Failed to parse file command.");
            }
            finally
            {
                PInvoke.LocalFree(argv);
            }
            return null;
        }
    }
}

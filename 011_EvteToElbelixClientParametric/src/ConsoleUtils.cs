using Microsoft.Windows.Sdk;
using System;

namespace EvteTo.Elbelix.Client.Parametric
{
    public static partial class ConsoleUtils
    {
        public static void DetachConsole()
        {
            if (IsAttached())
            {
                // Send new line to make cmd prompt ready to accept new cmd.
                Console.WriteLine("");
                PInvoke.FreeConsole();
            }
        }
    }
}

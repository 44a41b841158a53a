/*
 * Launches a command string by passing it to the OpenUri extension with true.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.Services
{
    /// <summary>
    /// An implementation of ILauncherService
    /// </summary>
    public class LauncherService : ILauncherService
    {
        public void Launch(string cmd)
        {
            cmd.OpenUri(true);
        }
    }
}

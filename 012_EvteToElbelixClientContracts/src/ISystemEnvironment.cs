/*
 * Exposes process, version, OS and host facts behind an interface. GetFolderPath takes a
 * SpecialFolder plus any number of subdirectory names, including none.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface ISystemEnvironment
    {
        int ProcessId { get; }
        Version Version { get; }
        Version OSVersion { get; }
        string HostName { get; }
        string HomePath { get; }
        bool IsWindowsNT { get; }
        bool IsWindows10OrGreater { get; }
        string OSCaption { get; }

        string GetEnvironmentVariable(string variable);
        string GetFolderPath(Environment.SpecialFolder folder, params string[] subDirs);
    }
}

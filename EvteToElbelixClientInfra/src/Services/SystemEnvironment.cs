/*
 * Reads process, runtime and OS facts for the environment contract, mostly straight from
 * System.Environment, with the OS caption read from the registry.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Infra.Services
{
    /// <summary>
    /// Process and OS facts from System.Environment; the OS caption is the product name that
    /// Windows records in the registry.
    /// </summary>
    public class SystemEnvironment : ISystemEnvironment
    {
        public int ProcessId => Environment.ProcessId;

        /// <summary>
        /// The version of the running .NET runtime, not of the operating system.
        /// </summary>
        public Version Version => Environment.Version;

        public Version OSVersion => Environment.OSVersion.Version;

        public string HostName => Environment.MachineName;

        public string HomePath => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        public bool IsWindowsNT => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// True for any major version of 10 or more, which includes Windows 11 because it also
        /// reports major version 10.
        /// </summary>
        public bool IsWindows10OrGreater => OperatingSystem.IsWindowsVersionAtLeast(10);

        /// <summary>
        /// Null when the key or value is missing or the value is not a string.
        /// </summary>
        public string OSCaption => Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", "ProductName", null) as string;

        public string GetEnvironmentVariable(string variable) => Environment.GetEnvironmentVariable(variable);

        public string GetFolderPath(Environment.SpecialFolder folder, params string[] subDirs)
        {
            // The special folder becomes the first path part: for example, subDirs "A", "B" give
            // "<folder>\A\B", and no subDirs give the folder alone.
            return Path.Combine(subDirs.Prepend(Environment.GetFolderPath(folder)).ToArray());
        }
    }
}

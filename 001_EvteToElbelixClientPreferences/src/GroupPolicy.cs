using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// Reads one policy value named by KeyName and ValueName, caching the first result so repeated
    /// reads do not query the registry again.
    /// </summary>
    public class GroupPolicy
        : IGroupPolicy
    {
        // { USER_MACHINE , { POLICIES or REGISTRY , AUTHORITY or SOFTWARE } }
        // POLICIES or REGISTRY fields can be {'CurrentUser','LocalMachine'}
        // AUTHORITY or SOFTWARE fields can be {'Policies','Software'}
        (RegistryHive hive, string path, bool checkBothRegViews)[] policyLocations =
            {
                ( RegistryHive.CurrentUser, "software\\Policies\\", false ),
                ( RegistryHive.LocalMachine, "software\\Policies\\", false ),
                ( RegistryHive.CurrentUser, "software\\", Environment.Is64BitProcess ),
                ( RegistryHive.LocalMachine, "software\\", Environment.Is64BitProcess ),
            };

        #region Public Properties
        // True if the policy has been evaluated and read from the registry
        public bool? Present { get; private set; }

        // Read value, or null if not read
        public object Data { get; private set; }

        /// Registry parmater scope to evaluate for group policy
        public RegScope Scope { get; }

        // Registry KeyName
        public string KeyName { get; private set; }

        // Registry ValueName, e.g. "timeMachineRecordingMaxKb"
        public string ValueName { get; private set; }
        #endregion

        private readonly IRegistryService regService;

        /// <summary>
        /// The default scope searches both CurrentUser (HKCU) and LocalMachine (HKLM)
        /// locations.
        /// </summary>
        public GroupPolicy(IRegistryService regService, string keyName, string valueName, RegScope scope = RegScope.HKCU | RegScope.HKLM)
        {
            KeyName = keyName;
            ValueName = valueName;
            Scope = scope;

            this.regService = regService;
        }
        private bool GetRegistryValue<T>(out T value)
        {
            value = default(T);

            // Locations are tried in array order and the first hit wins: user policy, machine
            // policy, user software, machine software. A value under Policies therefore overrides
            // the same value under plain Software.
            foreach ((RegistryHive hive, string path, bool checkBothRegViews) in policyLocations)
            {
                var regkey = path + KeyName;

                // Check each location in policyLocations for KeyName. If found,
                // then return boolean indicating existance of key, and it's
                // Name/Value pairs.
                //
                // Search order per policyLocations, CurrentUser then LocalMachine
                // under two Registry Key paths. A failure on two registry paths
                // constitutes a failure of that hive.

                if (Scope.HasFlag(RegScope.HKCU) && hive == RegistryHive.CurrentUser)
                {
                    // The 32-bit view is tried only after the default view misses, and only where
                    // checkBothRegViews is set, which is the Software locations in a 64-bit
                    // process. The Policies locations are read in the default view alone.
                    if (regService.GetKeyValue(hive, regkey, RegistryView.Default, ValueName, out value) ||
                       (checkBothRegViews && regService.GetKeyValue(hive, regkey, RegistryView.Registry32, ValueName, out value)))
                    {
                        return true;
                    }
                }

                // With the default scope of HKCU | HKLM both hives are searched; with only one
                // flag the other hive's entries are skipped entirely.
                if (Scope.HasFlag(RegScope.HKLM) && hive == RegistryHive.LocalMachine)
                {
                    if (regService.GetKeyValue(hive, regkey, RegistryView.Default, ValueName, out value) ||
                       (checkBothRegViews && regService.GetKeyValue(hive, regkey, RegistryView.Registry32, ValueName, out value)))
                    {
                        return true;
                    }
                }
            }
            // value may still hold whatever the last failed GetKeyValue call wrote to it; the
            // false return is what marks it as not found.
            return false;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// </summary>
        /// <typeparam name="T">generic output type</typeparam>
        /// <param name="value">output value of group policy</param>
        /// <returns>True if success (found value), false on failure</returns>
        public bool TryGetValue<T>(out T value)
        {
            value = default;
            if (Present != null)
            {
                // Group policy already cached, do not re-evaluate, return value directly
                if (Present == false)
                {
                    return false;
                }
                // A cached value that cannot be cast to the requested T is not returned; control
                // falls through and the registry is read again, replacing the cached Data with the
                // new result.
                if (Data.TryCastValue(out value))
                {
                    return true;
                }
            }
            // Group policy is not cached, evaluate and return result
            Present = GetRegistryValue(out value);
            // Present and Data are set from this one lookup, so a later call with a different T
            // reuses it; a miss is cached too, and later calls return false without touching the
            // registry again.
            Data = value;
            return (bool)Present;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// </summary>
        /// <typeparam name="T">data type compatible with registry values</typeparam>
        /// <param name="defaultValue">default value if group policy does not exist</param>
        /// <returns>value or default if group policy does not exist</returns>
        public T? GetValue<T>(T? defaultValue = null) where T : struct
        {
            // A missing policy yields defaultValue, which is null unless the caller supplies one.
            if (!TryGetValue(out T value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// <returns>Group policy if present. Otherwise, null.</returns>
        /// </summary>
        public string GetValue()
        {
            if (TryGetValue(out string value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// </summary>
        /// <returns>Group policy if present. Otherwise, null.</returns>
        public string[] GetMultiStringValue()
        {
            if (TryGetValue(out string[] value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// </summary>
        /// <returns>Group policy if present. Otherwise, null.</returns>
        public SecureString GetSecureValue()
        {
            if (TryGetValue(out SecureString value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Reads and evaluates group policy.
        /// </summary>
        /// <typeparam name="T">generic return type</typeparam>
        /// <returns>enumerable sequence of return type</returns>
        public IEnumerable<T> GetValues<T>()
        {
            foreach ((RegistryHive hive, string path, bool checkBothRegViews) in policyLocations)
            {
                // Unlike GetRegistryValue, ValueName is appended to the key path here, so the
                // values read are those of the subkey KeyName\ValueName, e.g. "software\Policies\"
                // + KeyName + "\" + ValueName.
                var regkey = path + KeyName + "\\" + ValueName;

                // Check each location in policyLocations for KeyName. If found,
                // then return boolean indicating existance of key, and it's
                // Name/Value pairs.
                //
                // Read the values, and only values, of all name/value pairs.
                //
                // Search order per policyLocations, CurrentUser then LocalMachine
                // under two Registry Key paths. A failure on two registry paths
                // constitutes a failure of that hive.

                if (Scope.HasFlag(RegScope.HKCU) && hive == RegistryHive.CurrentUser)
                {
                    if (regService.GetKeyValues(hive, regkey, RegistryView.Default, out List<T> values) ||
                       (checkBothRegViews && regService.GetKeyValues(hive, regkey, RegistryView.Registry32, out values)))
                    {
                        return values;
                    }
                }

                // The HKLM flag admits only LocalMachine locations, matching the filter in
                // GetRegistryValue so both lookups search the same places in the same order.
                if (Scope.HasFlag(RegScope.HKLM) && hive == RegistryHive.LocalMachine)
                {
                    if (regService.GetKeyValues(hive, regkey, RegistryView.Default, out List<T> values) ||
                       (checkBothRegViews && regService.GetKeyValues(hive, regkey, RegistryView.Registry32, out values)))
                    {
                        return values;
                    }
                }
            }
            // Null, not an empty sequence, when no location in scope has the subkey; callers must
            // check before enumerating.
            return null;
        }
    }
}

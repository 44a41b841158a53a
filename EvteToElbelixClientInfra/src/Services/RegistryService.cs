using System.Collections.Generic;
using Microsoft.Win32;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Infra.Services
{
    /// <summary>
    /// Reads registry values of one hive and view. A value that is missing, or that can't be
    /// converted to the requested type, is reported as not read.
    /// </summary>
    public class RegistryService : IRegistryService
    {
        public bool GetKeyValue<T>(RegistryHive hive, string path, RegistryView view, string valueName, out T value)
        {
            value = default;
            using var baseKey = RegistryKey.OpenBaseKey(hive, view);
            using var key = baseKey.OpenSubKey(path);
            var data = key?.GetValue(valueName);
            return data != null && data.TryCastValue(out value);
        }

        public bool GetKeyValues<T>(RegistryHive hive, string path, RegistryView view, out List<T> values)
        {
            values = null;
            using var baseKey = RegistryKey.OpenBaseKey(hive, view);
            using var key = baseKey.OpenSubKey(path);
            if (key == null)
            {
                return false;
            }

            values = new List<T>();
            foreach (var name in key.GetValueNames())
            {
                if (key.GetValue(name).TryCastValue(out T value))
                {
                    values.Add(value);
                }
            }
            return true;
        }
    }
}

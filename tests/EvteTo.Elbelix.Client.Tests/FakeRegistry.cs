using System.Collections.Generic;
using Microsoft.Win32;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The registry is a Windows host: this fake holds values per hive, key and value name, and
    /// counts the reads, so that the policy code above it runs on Linux.
    /// </summary>
    public class FakeRegistry : IRegistryService
    {
        private readonly Dictionary<(RegistryHive, string, string), object> values = new();

        public int Reads { get; private set; }

        public void Set(RegistryHive hive, string key, string valueName, object value) => values[(hive, key, valueName)] = value;

        public bool GetKeyValue<T>(RegistryHive hive, string path, RegistryView view, string valueName, out T value)
        {
            Reads++;
            value = default;
            return view == RegistryView.Default && values.TryGetValue((hive, path, valueName), out var data) && data.TryCastValue(out value);
        }

        public bool GetKeyValues<T>(RegistryHive hive, string path, RegistryView view, out List<T> found)
        {
            found = null;
            return false;
        }
    }
}

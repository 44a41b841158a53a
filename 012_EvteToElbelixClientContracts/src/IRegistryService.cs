/*
 * Typed registry reads by hive, path and view that report success as a bool and return their
 * results in out parameters.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IRegistryService {
      bool GetKeyValue<T>(RegistryHive hive, string path, RegistryView view, string valueName, out T value);

      bool GetKeyValues<T>(RegistryHive hive, string path, RegistryView view, out List<T> values);
   }
}

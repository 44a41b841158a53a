using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK {
    /// <summary>	A map between the name of the shortcut and it's full path </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public class ElbelixShortcuts : Dictionary<string, List<string>> {
        /// <summary>Use this constructor to initialize it with a Dictionary object </summary>
        /// <param name="that">an initialized Dictionary object </param>
        public ElbelixShortcuts(Dictionary<string, List<string>> that) {
            foreach (KeyValuePair<string, List<string>> item in that) {
                List<string> value = item.Value;
                string key = item.Key;
                this[key] = value;
            }
        }

        /// <summary>Default constructor for this type</summary>
        public ElbelixShortcuts() {
        }
    }
}

/*
 * Keeps keyboard shortcuts as a map from a string key to a list of strings; the public constructor
 * copies another map's entries.
 */
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK
{
  [System.Reflection.DefaultMemberAttribute("Item")]
  public partial class ElbelixShortcuts : Dictionary<string, List<string>>
  {
    internal ElbelixShortcuts()
    {
    }

    public ElbelixShortcuts(Dictionary<string, List<string>> that)
    {
      List<string> value;
      string key;

      foreach (KeyValuePair<string, List<string>> kvp in that)
      {
        value = kvp.Value;
        key = kvp.Key;
        // Only the list reference is stored, so this map and the source share each list object.
        this[key] = value;
      }
    }
  }
}

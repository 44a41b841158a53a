/*
 * Builds an IGroupPolicy from a key name and a value name, and the scope defaults to RegScope.ALL
 * when omitted.
 */
using EvteTo.Elbelix.Client.Contracts.Preferences;

using RegScope = EvteTo.Elbelix.Client.Contracts.Preferences.RegScope;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IGroupPolicyFactory {
      IGroupPolicy Create(string keyName, string valueName, RegScope scope = RegScope.ALL);
   }
}

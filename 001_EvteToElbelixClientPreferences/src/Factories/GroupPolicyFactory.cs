using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.Preferences.Factories
{
    public class GroupPolicyFactory : IGroupPolicyFactory
    {
        private readonly IRegistryService regService;

        /// <summary>
        /// The scope defaults to ALL, both hives. Every policy this factory
        /// creates shares the one injected registry service.
        /// </summary>
        public IGroupPolicy Create(string keyName, string valueName, RegScope scope = RegScope.ALL)
        {
            return new GroupPolicy(regService, keyName, valueName, scope);
        }

        // DI constructor
        public GroupPolicyFactory(IRegistryService regService)
        {
            this.regService = regService;
        }
    }
}

/*
 * Presents the data-sharing consent for binding, where a group policy, when set, overrides the
 * user's preference and locks the control.
 */
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class DataSharingViewModel : BindableBase
    {
        IPreference preference;
        IGroupPolicies groupPolicies;
        IClientService clientService;

        public bool AllowDataSharing
        {
            // A policy value wins: a policy of false with a preference of true reads as false.
            get => groupPolicies.AllowDataSharing ?? preference.DataSharingAllowed;
            set
            {
                // Under a policy the assignment is dropped; otherwise both the stored preference
                // and the running client service are updated.
                if (!groupPolicies.AllowDataSharing.HasValue)
                {
                    preference.DataSharingAllowed = value;
                    clientService.AllowDataSharing = value;
                }
            }
        }

        public bool IsAllowDataSharingEnabled { get => !groupPolicies.AllowDataSharing.HasValue; }

        public DataSharingViewModel(IPreference preference, IGroupPolicies groupPolicies, IClientService clientService)
        {
            this.preference = preference;
            this.groupPolicies = groupPolicies;
            this.clientService = clientService;
        }
    }
}

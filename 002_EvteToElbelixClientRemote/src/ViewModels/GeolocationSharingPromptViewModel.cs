using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Remote.Services;

namespace EvteTo.Elbelix.Client.Remote.ViewModels
{
    /// <summary>
    /// The ViewModel of GeolocationSharingPromptView.
    /// </summary>
    public class GeolocationSharingPromptViewModel : BindableBase, IServiceClient
    {
        private readonly IGeolocationSharingService geolocationSharing;
        private readonly IPreference preference;
        private DelegateCommand allowGeoSharingCommand;
        private DelegateCommand denyGeoSharingCommand;
        /// <summary>
        /// Defaults to true, which stores the prompt as disabled unless the user unchecks the
        /// option.
        /// </summary>
        private bool suppressPrompt = true;

        public IServiceContainer Container { get; private init; }
        public IWindowService GeoSharingPromptWindow => this.Container.Resolve<IWindowService>();

        /// <summary>
        /// Whether the prompt is suppressed.
        /// </summary>
        public bool SuppressPrompt
        {
            get { return this.suppressPrompt; }
            set { this.SetProperty(ref this.suppressPrompt,  value); }
        }

        /// <summary>
        /// Initializes an instance of the <see cref="GeolocationSharingPromptViewModel" /> class.
        /// </summary>
        /// <param name="preference">The IPreference instance.</param>
        public GeolocationSharingPromptViewModel(IServiceContainer container, IPreference preference, IGeolocationSharingService geolocationSharing)
        {
            this.Container = container;
            this.preference = preference;
            this.geolocationSharing = geolocationSharing;
        }

        /// <summary>
        /// Gets the DelegateCommand that allows geoLocation sharing.
        /// </summary>
        public DelegateCommand AllowGeoSharingCommand => this.allowGeoSharingCommand
            ??= new DelegateCommand(() =>
            {
                this.ConfirmGeoSharing(true);
            });

        /// <summary>
        /// Gets the DelegateCommand that denies geoLocation sharing.
        /// </summary>
        public DelegateCommand DenyGeoSharingCommand => this.denyGeoSharingCommand
            ??= new DelegateCommand(() =>
            {
                this.ConfirmGeoSharing(false);
            });

        /// <summary>
        /// To allow or deny geoLocation sharing.
        /// </summary>
        private void ConfirmGeoSharing(bool allowed)
        {
            // The preference keeps the opposite sense of SuppressPrompt: true here means the
            // prompt should still be shown next time.
            this.preference.GeoSharingPrompt = !this.SuppressPrompt;
            this.preference.GeoSharingAllowed = allowed;
            // Reads back the value just stored, so redirection follows the saved preference rather
            // than the argument directly.
            this.geolocationSharing.UpdateGeolocationRedirection(this.preference.GeoSharingAllowed);
            // Preferences and redirection are updated before the window closes, so both commands
            // take effect even if no window is resolved.
            this.GeoSharingPromptWindow?.Close();
        }
    }
}

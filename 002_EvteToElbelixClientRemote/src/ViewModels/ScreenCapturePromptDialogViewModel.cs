/*
 * Backs a dialog that asks whether to send a screen capture. Allowing sends the capture through
 * the screen capture service and closes the dialog window, which is resolved from the container on
 * each access. Cancelling clears the suppression preference, cancels the capture and closes the
 * window. The suppression checkbox writes straight to the preference store.
 */
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Remote.Services;

namespace EvteTo.Elbelix.Client.Remote.ViewModels
{
    public class ScreenCapturePromptDialogViewModel : BindableBase, IServiceClient
    {
        private readonly IScreenCaptureService screenCapture;
        private readonly IPreference preference;

        public IServiceContainer Container { get; private init; }

        public IWindowService PromptWindow => Container.Resolve<IWindowService>();

        /// <summary>
        /// Keeps no local copy: the getter reads the preference and the setter writes it at once,
        /// before raising the change notification.
        /// </summary>
        public bool ScreenCapturePromptSuppressed
        {
            get => preference.ScreenCapturePromptSuppressed;
            set
            {
                preference.ScreenCapturePromptSuppressed = value;
                RaisePropertyChanged();
            }
        }

        #region Commands

        private DelegateCommand? allowScreenCaptureCommand;

        /// <summary>
        /// Created on first access and cached, so bindings keep getting the same command instance.
        /// </summary>
        public DelegateCommand? AllowScreenCaptureCommand =>
            allowScreenCaptureCommand ?? (allowScreenCaptureCommand = new DelegateCommand(() => { SendScreenCapture(); }));

        private DelegateCommand? cancelScreenCaptureCommand;

        public DelegateCommand? CancelScreenCaptureCommand =>
            cancelScreenCaptureCommand ?? (cancelScreenCaptureCommand = new DelegateCommand(() =>
            {
                // Cancelling turns suppression back off, so a cancelled capture is never
                // remembered as a suppressed prompt.
                ScreenCapturePromptSuppressed = false;
                screenCapture.CancelScreenCapture();
                PromptWindow?.Close();
            }));

        #endregion

        private void SendScreenCapture()
        {
            screenCapture.SendScreenCapture();
            PromptWindow?.Close();
        }

        public ScreenCapturePromptDialogViewModel(IServiceContainer container, IPreference preference, IScreenCaptureService screenCapture)
        {
            Container = container;
            this.preference = preference;
            this.screenCapture = screenCapture;
        }
    }
}

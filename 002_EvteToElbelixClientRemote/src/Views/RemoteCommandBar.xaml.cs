using System.Windows;
using System.Windows.Controls;
using EvteTo.Elbelix.Client.Remote.ViewModels;

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class RemoteCommandBar: UserControl
    {
        /// <summary>
        /// Loads the XAML that creates the FullscreenButton split button.
        /// </summary>
        public RemoteCommandBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// While a flyout of the bar is open, the shade bar of a full-screen session stays shown:
        /// the mouse in the flyout has left the bar.
        /// </summary>
        private void OnFlyoutOpening(object sender, object e) => SetFlyoutOpen(true);

        private void OnFlyoutClosed(object sender, object e) => SetFlyoutOpen(false);

        private void SetFlyoutOpen(bool isOpen)
        {
            if (DataContext is RemoteWindowViewModel viewModel)
            {
                viewModel.IsCommandbarFlyoutOpen = isOpen;
            }
        }

        /// <summary>
        /// The session's USB view lists the devices when its flyout opens and is deactivated when it closes.
        /// </summary>
        private void OnUsbFlyoutOpening(object sender, object e)
        {
            OnFlyoutOpening(sender, e);
            (DataContext as RemoteWindowViewModel)?.UsbSettings.OnActivated();
        }

        private void OnUsbFlyoutClosed(object sender, object e)
        {
            OnFlyoutClosed(sender, e);
            (DataContext as RemoteWindowViewModel)?.UsbSettings.OnDeactivated();
        }
    }
}

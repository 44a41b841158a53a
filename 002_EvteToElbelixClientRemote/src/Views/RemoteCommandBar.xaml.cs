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
        /// The session's USB view lists the devices when its flyout opens and is deactivated when it closes.
        /// </summary>
        private void OnUsbFlyoutOpening(object sender, object e) => (DataContext as RemoteWindowViewModel)?.UsbSettings.OnActivated();

        private void OnUsbFlyoutClosed(object sender, object e) => (DataContext as RemoteWindowViewModel)?.UsbSettings.OnDeactivated();
    }
}

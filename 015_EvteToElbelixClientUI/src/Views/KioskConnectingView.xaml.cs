using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for KioskConnectingView.xaml
    /// </summary>
    public partial class KioskConnectingView : UserControl {
        /// <summary>
        /// Registered for navigation into the main region, where the kiosk mode shows it while it connects.
        /// </summary>
        public KioskConnectingView() {
            InitializeComponent();
        }
    }
}

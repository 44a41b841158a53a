using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for KioskLaunchingView.xaml
    /// </summary>
    public partial class KioskLaunchingView : UserControl {
        /// <summary>
        /// Registered for navigation into the main region, so it is created by the container.
        /// </summary>
        public KioskLaunchingView() {
            InitializeComponent();
        }
    }
}

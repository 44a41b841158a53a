using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for LaunchFailedView.xaml
    /// </summary>
    public partial class LaunchFailedView : UserControl {
        /// <summary>
        /// Registered for navigation into the main region, so it is created by the container.
        /// </summary>
        public LaunchFailedView() {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for NewServerView.xaml
    /// </summary>
    public partial class NewServerView : UserControl {
        /// <summary>
        /// Registered for navigation into the main region, so it is created by the container.
        /// </summary>
        public NewServerView() {
            InitializeComponent();
        }
    }
}

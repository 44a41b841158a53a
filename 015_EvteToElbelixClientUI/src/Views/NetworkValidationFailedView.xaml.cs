/*
 * Code-behind for the network validation failure view; it only loads its XAML markup.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for NetworkValidationFailedView.xaml
    /// </summary>
    public partial class NetworkValidationFailedView : UserControl {
        public NetworkValidationFailedView() {
            InitializeComponent();
        }
    }
}

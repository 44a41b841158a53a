using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for PeerCertificateView.xaml
    /// </summary>
    public partial class PeerCertificateView : UserControl {
        /// <summary>
        /// Navigation target registered under the name "PeerCertificate" for the sign-in flow.
        /// </summary>
        public PeerCertificateView() {
            InitializeComponent();
        }
    }
}

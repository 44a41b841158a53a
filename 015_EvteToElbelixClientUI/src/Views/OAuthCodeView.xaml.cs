using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for OAuthCodeView.xaml
    /// </summary>
    public partial class OAuthCodeView : UserControl {
        /// <summary>
        /// Navigation target registered under the name "OAuthCode" for the sign-in flow.
        /// </summary>
        public OAuthCodeView() {
            InitializeComponent();
        }
    }
}

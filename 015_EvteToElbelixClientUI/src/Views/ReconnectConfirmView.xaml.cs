/*
 * Reconnect confirmation shown as a ModernWpf ContentDialog rather than a UserControl; its
 * code-behind only loads the XAML.
 */
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.UI.ViewModels;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for ReconnectConfirmView.xaml
    /// </summary>
    public partial class ReconnectConfirmView : ModernWpf.Controls.ContentDialog {
        public ReconnectConfirmView() {
            InitializeComponent();
        }
    }
}

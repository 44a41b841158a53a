/*
 * Tray notification icon host built on the client's NotifyIcon control; its code-behind only loads
 * the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using EvteTo.Elbelix.Client.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for NotifyIconHost.xaml
    /// </summary>
    public partial class NotifyIconHost : NotifyIcon {
        public NotifyIconHost() : base() {
            InitializeComponent();
        }
    }
}

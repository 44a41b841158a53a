using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvteTo.Elbelix.Client.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
    /// <summary>
    /// Interaction logic for NotifyIconHost.xaml
    /// </summary>
    public partial class NotifyIconHost : NotifyIcon {
        /// <summary>
        /// Tray icon host; its content and behaviour come from the XAML and the NotifyIcon base.
        /// </summary>
        public NotifyIconHost() : base() {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the command bound to the menu's Tag (the service's ShowContextMenuCommand) each time
        /// the menu opens, so the items re-read the state they depend on.
        /// </summary>
        private void OnContextMenuOpened(object sender, RoutedEventArgs e) {
            if ((sender as FrameworkElement)?.Tag is ICommand command && command.CanExecute(null)) {
                command.Execute(null);
            }
        }
    }
}

/*
 * Dialog that loads its XAML layout, and its close button handler hides the dialog.
 */
using System.Windows;
using ModernWpf.Controls;
using EvteTo.Elbelix.Client.UI.ViewModels;

namespace EvteTo.Elbelix.Client.UI.Views.Settings;

/// <summary>
/// Interaction logic for UsbCustomAutoConnectDialog.xaml
/// </summary>
public partial class UsbCustomAutoConnectDialog : ContentDialog
{
    public UsbCustomAutoConnectDialog()
    {
        InitializeComponent();
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        // Hide dismisses the dialog rather than destroying it, so the same instance can be shown
        // again.
        Hide();
    }
}

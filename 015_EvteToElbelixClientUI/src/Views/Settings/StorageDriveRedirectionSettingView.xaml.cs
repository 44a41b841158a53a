/*
 * Code-behind that only loads the storage drive redirection view's XAML.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class StorageDriveRedirectionSettingView : UserControl
{
    public StorageDriveRedirectionSettingView()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind that only loads the SSL settings view's XAML.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class SSLSettingView : UserControl
{
    public SSLSettingView()
    {
        InitializeComponent();
    }
}

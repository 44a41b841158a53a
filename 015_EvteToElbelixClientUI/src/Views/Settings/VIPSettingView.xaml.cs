/*
 * Code-behind that only loads the VIP settings view's XAML.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class VIPSettingView : UserControl
{
    public VIPSettingView()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind that only loads the shortcuts settings view's XAML.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class ShortcutsSettingView : UserControl
{
    public ShortcutsSettingView()
    {
        InitializeComponent();
    }
}

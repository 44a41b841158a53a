/*
 * Code-behind whose constructor only loads its XAML-declared visual content.
 */
namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class DesktopSettingView
{
    public DesktopSettingView()
    {
        InitializeComponent();
    }
}

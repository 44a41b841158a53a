/*
 * Code-behind whose constructor only builds its visual content from the XAML.
 */
namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class MultiLaunchSettingView
{
    public MultiLaunchSettingView()
    {
        InitializeComponent();
    }
}

/*
 * Code-behind whose constructor only builds the view from its XAML markup.
 */
namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class RtavSettingView
{
    public RtavSettingView()
    {
        InitializeComponent();
    }
}

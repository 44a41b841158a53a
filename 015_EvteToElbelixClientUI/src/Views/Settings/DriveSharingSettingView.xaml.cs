/*
 * Code-behind whose constructor only builds the view from its XAML definition.
 */
namespace EvteTo.Elbelix.Client.UI.Views.Settings;

public partial class DriveSharingSettingView
{
    public DriveSharingSettingView()
    {
        InitializeComponent();
    }
}

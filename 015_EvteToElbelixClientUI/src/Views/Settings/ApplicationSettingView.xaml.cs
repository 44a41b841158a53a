namespace EvteTo.Elbelix.Client.UI.Views.Settings;

/// <summary>
/// Interaction logic for ApplicationSettingView.xaml
/// </summary>
public partial class ApplicationSettingView
{
    /// <summary>
    /// InitializeComponent loads the XAML markup; named elements are null until it runs.
    /// </summary>
    public ApplicationSettingView()
    {
        InitializeComponent();
    }
}

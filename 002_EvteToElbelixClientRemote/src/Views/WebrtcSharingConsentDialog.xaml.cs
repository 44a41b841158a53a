namespace EvteTo.Elbelix.Client.Remote.Views;

/// <summary>
/// Interaction logic for WebrtcSharingConsentDialog.xaml
/// </summary>
public partial class WebrtcSharingConsentDialog : EvteTo.Elbelix.Client.Controls.ModernWindow
{
    /// <summary>
    /// Has no logic beyond loading its XAML.
    /// </summary>
    public WebrtcSharingConsentDialog()
    {
        this.InitializeComponent();
    }
}

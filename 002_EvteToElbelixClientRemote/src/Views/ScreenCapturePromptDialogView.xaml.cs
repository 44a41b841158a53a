/*
 * Code-behind for a ModernWindow whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
namespace EvteTo.Elbelix.Client.Remote.Views
{
    /// <summary>
    /// Interaction logic for ScreenCapturePromptDialogView.xaml
    /// </summary>
    public partial class ScreenCapturePromptDialogView : EvteTo.Elbelix.Client.Controls.ModernWindow
    {
        public ScreenCapturePromptDialogView()
        {
            this.InitializeComponent();
        }
    }

}

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class DriveSharingPromptDialogView
    {
        /// <summary>
        /// Loads the window's XAML; the view declares no content of its own.
        /// </summary>
        public DriveSharingPromptDialogView()
        {
            InitializeComponent();
        }
    }
}

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class DriveSharingPromptDialogView
    {
        /// <summary>
        /// Loads the window's XAML.
        /// </summary>
        public DriveSharingPromptDialogView()
        {
            InitializeComponent();
        }
    }
}

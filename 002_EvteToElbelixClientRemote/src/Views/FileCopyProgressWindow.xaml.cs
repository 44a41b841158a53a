namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class FileCopyProgressWindow
    {
        /// <summary>
        /// Loads the window's XAML.
        /// </summary>
        public FileCopyProgressWindow()
        {
            InitializeComponent();
        }
    }
}

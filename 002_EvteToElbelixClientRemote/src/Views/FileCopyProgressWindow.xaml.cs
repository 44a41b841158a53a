namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class FileCopyProgressWindow
    {
        /// <summary>
        /// Loads the window's XAML; the view declares no content of its own.
        /// </summary>
        public FileCopyProgressWindow()
        {
            InitializeComponent();
        }
    }
}

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class FileCopyErrorWindow
    {
        /// <summary>
        /// Loads the window's XAML.
        /// </summary>
        public FileCopyErrorWindow()
        {
            InitializeComponent();
        }
    }
}

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class GeolocationSharingPromptWindow
    {
        /// <summary>
        /// Loads the window's XAML.
        /// </summary>
        public GeolocationSharingPromptWindow()
        {
            InitializeComponent();
        }
    }
}

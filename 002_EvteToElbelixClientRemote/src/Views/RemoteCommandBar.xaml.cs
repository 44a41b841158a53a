using System.Windows;
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class RemoteCommandBar: UserControl
    {
        /// <summary>
        /// Loads the XAML that creates the FullscreenButton split button.
        /// </summary>
        public RemoteCommandBar()
        {
            InitializeComponent();
        }
    }
}

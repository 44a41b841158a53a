/*
 * Code-behind for a user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.Remote.Views
{
    public partial class ReconnectingView : UserControl
    {
        public ReconnectingView()
        {
            InitializeComponent();
        }
    }
}

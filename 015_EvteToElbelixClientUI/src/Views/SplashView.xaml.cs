/*
 * Code-behind for the splash user control; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views
{
    /// <summary>
    /// SplashView.xaml 的交互逻辑
    /// </summary>
    public partial class SplashView : UserControl
    {
        public SplashView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ConnectFailedView.xaml
   /// </summary>
   public partial class ConnectFailedView : UserControl {
      public ConnectFailedView ()
      {
         // Loads the layout and bindings declared in ConnectFailedView.xaml.
         InitializeComponent ();
      }
   }
}

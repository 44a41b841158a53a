using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ConnectingView.xaml
   /// </summary>
   public partial class ConnectingView : UserControl {
      public ConnectingView ()
      {
         // Loads the layout and bindings declared in ConnectingView.xaml.
         InitializeComponent ();
      }
   }
}

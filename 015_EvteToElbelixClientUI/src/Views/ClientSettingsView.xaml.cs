using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ClientSettingsView.xaml
   /// </summary>
   public partial class ClientSettingsView : UserControl {
      public ClientSettingsView ()
      {
         // Loads the layout and bindings declared in ClientSettingsView.xaml.
         InitializeComponent ();
      }
   }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AboutView.xaml
   /// </summary>
   public partial class AboutView : UserControl {
      public AboutView ()
      {
         // Loads the layout and bindings declared in AboutView.xaml.
         InitializeComponent ();
      }
   }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AuthenticatingView.xaml
   /// </summary>
   public partial class AuthenticatingView : UserControl {
      public AuthenticatingView ()
      {
         // Loads the layout and bindings declared in AuthenticatingView.xaml.
         InitializeComponent ();
      }
   }
}

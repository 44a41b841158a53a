using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AuthenticationFailedView.xaml
   /// </summary>
   public partial class AuthenticationFailedView : UserControl {
      public AuthenticationFailedView ()
      {
         // Loads the layout and bindings declared in AuthenticationFailedView.xaml.
         InitializeComponent ();
      }
   }
}

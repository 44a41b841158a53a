/*
 * Code-behind for a ModernWpf ContentDialog; the constructor only loads the XAML that supplies its
 * layout and bindings.
 */
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ApplicationSessionsDisconnectedView.xaml
   /// </summary>
   public partial class ApplicationSessionsDisconnectedView : ContentDialog {
      public ApplicationSessionsDisconnectedView ()
      {
         InitializeComponent ();
      }
   }
}

/*
 * Code-behind for a UserControl defined in XAML, plus one handler that consumes preview
 * double-clicks.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for FolderEntitlementsView.xaml
   /// </summary>
   public partial class FolderEntitlementsView : UserControl {
      public FolderEntitlementsView ()
      {
         InitializeComponent ();
      }

      private void Button_PreviewMouseDoubleClick (object sender, MouseButtonEventArgs e)
      {
         // Marking the tunneling preview handled keeps ordinary handlers further along the route,
         // including the bubbling MouseDoubleClick, from seeing it.
         e.Handled = true;
      }
   }
}

/*
 * Code-behind for a UserControl; the constructor loads the XAML that defines the form's layout and
 * bindings.
 */
using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for CreateOrEditEntitlementFolderView.xaml
   /// </summary>
   public partial class CreateOrEditEntitlementFolderView : UserControl {
      public CreateOrEditEntitlementFolderView ()
      {
         InitializeComponent ();
      }
   }
}

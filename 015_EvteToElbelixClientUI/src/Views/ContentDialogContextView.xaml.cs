using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ContentDialogContextView.xaml
   /// </summary>
   public partial class ContentDialogContextView : UserControl {
      public ContentDialogContextView ()
      {
         // Loads the layout and bindings declared in ContentDialogContextView.xaml.
         InitializeComponent ();
      }
   }
}

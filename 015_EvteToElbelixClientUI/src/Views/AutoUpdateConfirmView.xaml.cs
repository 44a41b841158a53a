using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AutoUpdateConfirmView.xaml
   /// </summary>
   public partial class AutoUpdateConfirmView : ContentDialog {
      public AutoUpdateConfirmView ()
      {
         // Builds the dialog content from AutoUpdateConfirmView.xaml before it is shown.
         InitializeComponent ();
      }
   }
}

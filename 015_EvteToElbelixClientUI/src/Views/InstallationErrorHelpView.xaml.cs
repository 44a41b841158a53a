using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for InstallationErrorHelpView.xaml
   /// </summary>
   public partial class InstallationErrorHelpView : ContentDialog {
      public InstallationErrorHelpView ()
      {
         // Builds the dialog content from InstallationErrorHelpView.xaml before it is shown.
         InitializeComponent ();
      }
   }
}

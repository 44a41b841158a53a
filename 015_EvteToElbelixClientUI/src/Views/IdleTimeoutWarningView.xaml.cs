using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for IdleTimeoutWarningView.xaml
   /// </summary>
   public partial class IdleTimeoutWarningView : ContentDialog {
      public IdleTimeoutWarningView ()
      {
         // Builds the dialog content from IdleTimeoutWarningView.xaml before it is shown.
         InitializeComponent ();
      }
   }
}

using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for CodeMonitorErrorView.xaml
   /// </summary>
   public partial class CodeMonitorErrorView : ContentDialog {
      public CodeMonitorErrorView ()
      {
         // Builds the dialog content from CodeMonitorErrorView.xaml before it is shown.
         InitializeComponent ();
      }
   }
}

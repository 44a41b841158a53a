using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for BrokerSessionTimeoutView.xaml
   /// </summary>
   public partial class BrokerSessionTimeoutView : ContentDialog {
      public BrokerSessionTimeoutView ()
      {
         // Builds the dialog content from BrokerSessionTimeoutView.xaml before it is shown.
         InitializeComponent ();
      }
   }
}

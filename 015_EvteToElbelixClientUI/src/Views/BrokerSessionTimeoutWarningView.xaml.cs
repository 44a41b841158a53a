/*
 * Code-behind for a ModernWpf ContentDialog; its constructor just loads the XAML markup that
 * defines content and bindings.
 */
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for BrokerSessionTimeoutWarningView.xaml
   /// </summary>
   public partial class BrokerSessionTimeoutWarningView : ContentDialog {
      public BrokerSessionTimeoutWarningView ()
      {
         InitializeComponent ();
      }
   }
}

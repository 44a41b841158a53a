using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for CertificateErrorView.xaml
   /// </summary>
   public partial class CertificateErrorView : UserControl {
      public CertificateErrorView ()
      {
         // Loads the layout and bindings declared in CertificateErrorView.xaml.
         InitializeComponent ();
      }
   }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for DisclaimerView.xaml
   /// </summary>
   public partial class DisclaimerView : UserControl {
      public DisclaimerView ()
      {
         // Loads the layout and bindings declared in DisclaimerView.xaml.
         InitializeComponent ();
      }
   }
}

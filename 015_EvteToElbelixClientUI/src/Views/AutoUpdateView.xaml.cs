using System.Windows;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AutoUpdateView.xaml
   /// </summary>
   public partial class AutoUpdateView : Window {
      public AutoUpdateView ()
      {
         // Loads the window layout declared in AutoUpdateView.xaml.
         InitializeComponent ();
      }
   }
}

using System.Windows.Controls;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for AnonymousLoginView.xaml
   /// </summary>
   public partial class AnonymousLoginView : UserControl {
      public AnonymousLoginView ()
      {
         // Loads the layout and bindings declared in AnonymousLoginView.xaml.
         InitializeComponent ();
      }
   }
}

/*
 * Installation window built on ModernWindow that cannot be hidden. The static constructor attaches
 * CoerceVisibilityValue as this type's Visibility coercion; unlike ControlDialog it ignores Owner,
 * so every instance stays shown.
 */
using System.Windows;
using EvteTo.Elbelix.Client.Controls;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for FileInstallationView.xaml
   /// </summary>
   public partial class FileInstallationView : ModernWindow {
      static FileInstallationView ()
      {
         VisibilityProperty.AddOwner (
                                      typeof(FileInstallationView),
                                      new FrameworkPropertyMetadata (
                                                                     null,
                                                                     CoerceVisibilityValue
                                                                    )
                                     );
      }

      private static object CoerceVisibilityValue (
         DependencyObject d,
         object value)
      {
         // Any Hidden or Collapsed request returns Visible, so Hide() keeps the window on screen
         // and skips activation.
         if ((Visibility)value != Visibility.Visible) {
            return Visibility.Visible;
         }

         // Only a Visible value reaches here; Activate is handed to the BeginInvoke extension.
         if (d is FileInstallationView window) {
            window.BeginInvoke (() => { window.Activate (); });
         }

         return value;
      }

      public FileInstallationView ()
      {
         InitializeComponent ();
      }
   }
}

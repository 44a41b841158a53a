/*
 * Prism dialog window that will not hide while it has an owner. The static constructor attaches
 * CoerceVisibilityValue as this type's Visibility coercion, so each change is filtered there;
 * Result carries the outcome for Prism.
 */
using Prism.Services.Dialogs;
using System.Windows;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.UI.Views {
   /// <summary>
   /// Interaction logic for ControlDialog.xaml
   /// </summary>
   public partial class ControlDialog : Window, IDialogWindow {
      static ControlDialog ()
      {
         VisibilityProperty.AddOwner (
                                      typeof (ControlDialog),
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
         if (d is ControlDialog window && window.Owner is not null) {
            // Hidden or Collapsed is turned back into Visible, so Hide() on an owned dialog leaves
            // it shown.
            if ((Visibility)value != Visibility.Visible) {
               return Visibility.Visible;
            }

            // Reached only for Visible; activation goes through the BeginInvoke extension rather
            // than being called inside coercion.
            window.BeginInvoke (
                                () => { window.Activate (); }
                               );
         }

         // With no owner the requested value passes through unchanged, so unowned dialogs hide
         // normally.
         return value;
      }

      public ControlDialog ()
      {
         InitializeComponent ();
      }

      #region IDialogWindow

      public IDialogResult Result { get; set; }

      #endregion
   }
}

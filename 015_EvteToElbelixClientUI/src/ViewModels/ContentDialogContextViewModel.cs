/*
 * Holds the content of an error dialog: an error message that notifies bindings when changed, and
 * a footer text taken from group policies.
 */
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   public class ContentDialogContextViewModel : BindableBase
   {
      #region Constructors
      public ContentDialogContextViewModel(IGroupPolicies groupPolicies, string errorMessage)
      {
         this.groupPolicies = groupPolicies;
         this.errorMessage = errorMessage;
      }
      #endregion
      public string ErrorMessage
      {
         get => errorMessage;
         set => SetProperty(ref errorMessage, value);
      }
      /// <summary>
      /// Read from the policies on every get and never raised as changed.
      /// </summary>
      public string ErrorFooterText => groupPolicies.ErrorFooterText;

      #region Privates
      private IGroupPolicies groupPolicies;
      private string errorMessage;
      #endregion
   }
}

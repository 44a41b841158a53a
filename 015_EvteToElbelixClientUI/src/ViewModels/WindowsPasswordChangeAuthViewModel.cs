/*
 * Drives a Windows password-change screen. OnNavigatedTo takes the authentication screen from the
 * navigation parameters, shows its error and its "@user" value, and wipes any passwords left from
 * before. LoginCommand checks that the new and confirmation passwords match with EqualsTo, then
 * publishes ServerConnectingEvent and submits all three passwords to the server. CancelCommand
 * disconnects from the server.
 */
using R = EvteTo.Elbelix.Client.UI.Properties.Resources;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;
using EvteTo.Elbelix.Client.Extensions;
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class WindowsPasswordChangeAuthViewModel : BindableBase, INavigationAware
{
   public SecureString OldPassword
   {
      get => oldPassword;
      set => SetProperty(ref oldPassword, value);
   }

   public SecureString NewPassword
   {
      get => newPassword;
      set => SetProperty(ref newPassword, value);
   }

   public SecureString ConfirmPassword
   {
      get => confirmPassword;
      set => SetProperty(ref confirmPassword, value);
   }

   /// <summary>
   /// The policies may be null here, and a null policy hides the password like false does.
   /// </summary>
   public PasswordRevealMode PasswordRevealMode => groupPolicies?.EnablePasswordReveal is not true ? PasswordRevealMode.Hidden : PasswordRevealMode.Peek;

   public string Error
   {
      get => error;
      set {
         // The footer visibility is updated before the error value is stored and announced.
         IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);
         SetProperty(ref error, value);
      }
   }

   public string ErrorFooterText => groupPolicies?.ErrorFooterText;

   public bool IsErrorFooterVisible
   {
      get => isErrorFooterVisible;
      set => SetProperty(ref isErrorFooterVisible, value);
   }

   public Uri ServerUrl => screen?.Server.Uri;
   public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo == true;
   public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

   public string Username
   {
      get => username;
      set => SetProperty(ref username, value);
   }

   public DelegateCommand CancelCommand =>
   cancelCommand ??= new DelegateCommand(() => screen.Server.Disconnect(false));

   public DelegateCommand LoginCommand =>
   loginCommand ??= new DelegateCommand(Login);

   private void Login()
   {
      // On a mismatch only the error is set and nothing is sent.
      if (!NewPassword.EqualsTo(ConfirmPassword))
      {
         Error = R.ChangePassword_NotMatch;
      }
      else
      {
         Login(OldPassword, NewPassword, ConfirmPassword);
      }

      // All three passwords are wiped whether or not they were submitted.
      OldPassword?.Clear();
      OldPassword = null;
      NewPassword?.Clear();
      NewPassword = null;
      ConfirmPassword?.Clear();
      ConfirmPassword = null;
   }

   private void Login(SecureString oldPassword, SecureString newPassword, SecureString confirmPassword)
   {
      // Without a screen nothing is sent, though the caller still clears the passwords.
      if (screen != null)
      {
         // The connecting event is published before the change is submitted.
         eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
         screen.Server.SubmitWindowsPasswordChange(Username, oldPassword, newPassword, confirmPassword);
      }
   }

   public bool IsNavigationTarget(NavigationContext navigationContext) => true;

   public void OnNavigatedFrom(NavigationContext navigationContext)
   {
   }

   public void OnNavigatedTo(NavigationContext navigationContext)
   {
      screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
      // The screen's error, if any, is shown on arrival.
      Error = screen?.Error;

      RaisePropertyChanged(nameof(ServerUrl));
      RaisePropertyChanged(nameof(IsHideServerInfo));
      RaisePropertyChanged(nameof(ServerTrustState));

      Username = screen?.GetValue<string>("@user");
      // Passwords left from an earlier visit are wiped on each navigation here.
      OldPassword?.Clear();
      OldPassword = null;
      NewPassword?.Clear();
      NewPassword = null;
      ConfirmPassword?.Clear();
      ConfirmPassword = null;
   }

   public WindowsPasswordChangeAuthViewModel(IEventAggregator eventAggregator, IGroupPolicies? groupPolicies)
   {
      this.eventAggregator = eventAggregator;
      this.groupPolicies = groupPolicies;
   }
   readonly IEventAggregator eventAggregator;
   readonly IGroupPolicies? groupPolicies;

   DelegateCommand cancelCommand;
   DelegateCommand loginCommand;

   IAuthenticationScreen? screen;
   SecureString oldPassword;
   SecureString newPassword;
   SecureString confirmPassword;

   string error;
   string username;
   bool isErrorFooterVisible;
}

/*
 * Drives a Windows username, password and domain sign-in screen for a server. OnNavigatedTo takes
 * the authentication screen from the navigation parameters and resets the fields when the server
 * changes. InitializeAuthenticationInfo then fills the fields and lock flags from group policies,
 * the parametric preference, screen values and the server's last-used values.
 * CheckUsernameAndDomain checks the pair against the server's domain list and may rewrite Domain,
 * Username, Error and the displayed list as it does so; both CanLogin and OnNavigatedTo call it.
 * When everything is already supplied, navigation logs in at once; otherwise the error is shown
 * and the user submits through LoginCommand.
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Windows;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class WindowsPasswordAuthViewModel : BindableBase, INavigationAware
{
   public Uri ServerUrl => screen?.Server.Uri;
   /// <summary>
   /// With no screen yet, the trust state reads as Trusted.
   /// </summary>
   public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

   public string Error
   {
      get => error;
      set {
         SetProperty(ref error, value);
         // The footer shows only when the policy supplies footer text and there is an error to
         // show.
         IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);
      }
   }

   public string Username
   {
      get => username;
      set {
         SetProperty(ref username, value);
         // A username that carries its own domain changes both the shown domain and whether the
         // domain box is editable, so both are re-raised along with the login command's state.
         RaisePropertyChanged(nameof(DomainDisplay));
         RaisePropertyChanged(nameof(IsDomainEnabled));
         LoginCommand.RaiseCanExecuteChanged();
      }
   }

   public SecureString Password
   {
      get => password;
      set => SetProperty(ref password, value);
   }

   /// <summary>
   /// Reveal is allowed only when the policy value is exactly true; false or null hides the
   /// password.
   /// </summary>
   public PasswordRevealMode PasswordRevealMode => groupPolicies.EnablePasswordReveal is not true ? PasswordRevealMode.Hidden : PasswordRevealMode.Peek;

   public string Domain
   {
      get => domain;
      set {
         SetProperty(ref domain, value);
         RaisePropertyChanged(nameof(DomainDisplay));
      }
   }

   public string DomainDisplay
   {
      // Prefers the server-list entry that CompareNoCase matches to domain, then the raw domain,
      // then the first server domain. For example, domain null with list ["CORP","LAB"] shows
      // "CORP".
      get => serverDomains?.FirstOrDefault(d => d.CompareNoCase(domain) == 0) ?? domain ?? serverDomains?.FirstOrDefault();

      // Writes the backing field directly, so the Domain change notification is not raised; a
      // domain picked from the list lets the login command be evaluated again.
      set {
         if (SetProperty(ref domain, value, nameof(DomainDisplay)))
            LoginCommand.RaiseCanExecuteChanged();
      }
   }

   /// <summary>
   /// Replacing the backing field elsewhere does not notify by itself; bindings learn of a new
   /// collection through the DomainsDisplay notification near the end of CheckUsernameAndDomain.
   /// </summary>
   public ObservableCollection<string> DomainsDisplay => domainsDisplay ??= new ObservableCollection<string> {};

   public bool IsUserLocked
   {
      get => isUserLocked;
      set => SetProperty(ref isUserLocked, value);
   }

   public bool IsPasswordLocked
   {
      get => isPasswordLocked;
      set => SetProperty(ref isPasswordLocked, value);
   }

   public bool IsDomainLocked
   {
      get => isDomainLocked;
      set {
         SetProperty(ref isDomainLocked, value);
         RaisePropertyChanged(nameof(IsDomainEnabled));
      }
   }

   /// <summary>
   /// Domain editing is off when locked or when Username passes IsSAMAccountName or
   /// IsUserPrincipalName.
   /// </summary>
   public bool IsDomainEnabled => !IsDomainLocked && Username?.IsSAMAccountName() != true && Username?.IsUserPrincipalName() != true;

   public bool IsDomainVisible
   {
      get => isDomainVisible;
      set => SetProperty(ref isDomainVisible, value);
   }

   public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo == true;

   public string ErrorFooterText => groupPolicies.ErrorFooterText;

   public bool IsErrorFooterVisible
   {
      get => isErrorFooterVisible;
      set => SetProperty(ref isErrorFooterVisible, value);
   }

   public DelegateCommand CancelCommand =>
   cancelCommand ??= new DelegateCommand(() => {
      // The password is cleared before cancelling so it does not stay in memory.
      Password?.Clear();
      Password = null;

      screen.Server.CancelLogin(screen.IsReAuthentication);
   });

   public DelegateCommand LoginCommand =>
   loginCommand ??= new DelegateCommand(Login, CanLogin);

   /// <summary>
   /// CanLogin has side effects: each re-evaluation of the command runs CheckUsernameAndDomain,
   /// which can change Error, Domain and Username. A validation error is shown only after
   /// initialization has finished.
   /// </summary>
   private bool CanLogin()
   {
      if (!CheckUsernameAndDomain(out var error))
      {
         if (initAuthInfoDone)
            Error = error;
         return false;
      }

      // Usernames that pass IsValidKioskUsername are refused with a fixed message.
      if (Username.IsValidKioskUsername())
      {
         Error = string.Format(R.CannotStartWithCM_Error);
         return false;
      }

      return true;
   }

   private void Login()
   {
      if (screen != null)
      {
         // A domain parsed from the username wins, a UPN-style name sends no domain, and otherwise
         // the Domain property is sent.
         if (Username.ParseSAMAccountName(out var _, out var samdomain))
            screen.Server.SubmitWindowsPassword(Username, Password, samdomain);
         else if (Username.IsUserPrincipalName())
            screen.Server.SubmitWindowsPassword(Username, Password, null);
         else
            screen.Server.SubmitWindowsPassword(Username, Password, Domain);
         eventAggregator.GetEvent<ServerConnectingEvent>()?.Publish(screen.Server);
      }

      // This runs even when there is no screen. The password is always wiped, and the username is
      // dropped when policy hides the last user name.
      Password?.Clear();
      Password = null;
      if (groupPolicies.DontDisplayLastUserName is true)
         Username = null;
      Error = null;
   }

   public bool IsNavigationTarget(NavigationContext navigationContext) => true;

   public void OnNavigatedFrom(NavigationContext navigationContext)
   {
      // While this is false, CheckUsernameAndDomain may prefix the username with the domain; once
      // it is true, it instead resets a domain that is not in the list.
      isAuthScreenLoaded = false;
   }

   public void OnNavigatedTo(NavigationContext navigationContext)
   {
      var newScreen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");

      // Entries are kept when returning to the same server and cleared for a different one.
      if (screen?.Server != newScreen.Server)
      {
         Username = null;
         Password = null;
         Domain = null;
         serverDomains = null;
         DomainsDisplay.Clear();
      }
      screen = newScreen;

      RaisePropertyChanged(nameof(ServerUrl));
      RaisePropertyChanged(nameof(IsHideServerInfo));
      RaisePropertyChanged(nameof(ServerTrustState));

      InitializeAuthenticationInfo(newScreen.Server.ParametricPreference);
      var isReAuthentication = newScreen?.IsReAuthentication == true;
      // Auto-login needs each of username, password and domain to be locked or supplied by the
      // parametric preference; a username that contains a domain also satisfies the domain.
      var isUserEnough = IsUserLocked || isUserFromParametric;
      var isPasswordEnough = IsPasswordLocked || isPasswordFromParametric;
      var isDomainEnough = isDomainLocked || isDomainFromParametric || Username.ContainsDomain();

      // CheckUsernameAndDomain runs first in this condition, so its defaults and rewrites happen
      // even when auto-login is not taken.
      if (CheckUsernameAndDomain(out var error) && isUserEnough && isPasswordEnough && isDomainEnough && string.IsNullOrEmpty(newScreen.Error) && !isReAuthentication)
      {
         Login();
      }
      else
      {
         // A server error takes precedence over the validation error.
         Error = string.IsNullOrEmpty(newScreen.Error) ? error : newScreen.Error;
         LoginCommand.RaiseCanExecuteChanged();
      }

      // Any error wipes the password so it must be entered again.
      if (Error != null)
      {
         Password?.Clear();
         Password = null;
      }
      isAuthScreenLoaded = true;
   }


   private void InitializeAuthenticationInfo(IParametricPreference? parametricPreference)
   {
      initAuthInfoDone = false;
      // These flags are set before any field is filled; CheckUsernameAndDomain and OnNavigatedTo
      // read them later.
      isUserFromParametric = !string.IsNullOrWhiteSpace(parametricPreference?.UserName);
      isPasswordFromParametric = parametricPreference?.Password != null;
      isDomainFromParametric = !string.IsNullOrWhiteSpace(parametricPreference?.DomainName);

      // The policy password wins and locks the field. A parametric password is copied because
      // Login clears Password, and the copy keeps the preference's own instance intact.
      if (groupPolicies.Password != null)
      {
         IsPasswordLocked = true;
         Password = groupPolicies.Password;
      }
      else if (parametricPreference?.Password != null)
         Password = parametricPreference?.Password?.Copy();
      else
         IsPasswordLocked = false;

      // A partner app credential locks the password field whatever the source above.
      if (screen?.HasPartnerAppCredential == true)
         IsPasswordLocked = true;

      // initialize domains.
      serverDomains = screen!.GetValue<List<string>>("@domains");

      // A null "@domains" value leaves serverDomains null, which CheckUsernameAndDomain treats as
      // having no list.
      if (serverDomains != null)
         domainsDisplay = new ObservableCollection<string>(serverDomains);

      // initialize visibility
      IsDomainVisible = !screen!.GetValue<bool>("@hideDomainList");

      IsUserLocked = screen!.GetValue<bool>("@userreadonly");
      // The domain is locked from the screen only for a read-only user who is re-authenticating.
      IsDomainLocked = IsUserLocked && screen?.IsReAuthentication == true;

      if (IsUserLocked)
      {
         Username = screen!.GetValue<string>("@user");

         // For a locked user, the domain comes from the screen, then policy (which locks it), then
         // the parametric preference, then the last domain if it is visible and in the server
         // list.
         if (IsDomainLocked)
         {
            Domain = screen!.GetValue<string>("@domain");
         }
         else if (!string.IsNullOrEmpty(groupPolicies.DomainName))
         {
            IsDomainLocked = true;
            Domain = groupPolicies.DomainName;
         }
         else if (!string.IsNullOrWhiteSpace(parametricPreference?.DomainName))
         {
            Domain = parametricPreference.DomainName;
         }
         else
         {
            var lastDomain = screen.Server?.ServerPreference?.LastDomain;
            if (IsDomainVisible && serverDomains != null && lastDomain != null && serverDomains.Any(x => x.CompareNoCase(lastDomain) == 0))
            {
               Domain = lastDomain;
            }
         }
      }
      else
      {
         // For an unlocked user, a policy domain locks the field and otherwise the parametric
         // domain is used. A policy user name always locks; a parametric name is applied only when
         // the screen has no error and locks only if LockUserName is set.
         if (!string.IsNullOrEmpty(groupPolicies.DomainName))
         {
            IsDomainLocked = true;
            Domain = groupPolicies.DomainName;
         }
         else if (!string.IsNullOrEmpty(parametricPreference?.DomainName))
         {
            Domain = parametricPreference.DomainName;
         }

         if (!string.IsNullOrEmpty(groupPolicies.UserName))
         {
            IsUserLocked = true;
            Username = groupPolicies.UserName;
         }
         else if (isUserFromParametric)
         {
            if (string.IsNullOrEmpty(screen?.Error))
            {
               Username = parametricPreference?.UserName;
            }
            if (!string.IsNullOrEmpty(Username))
            {
               IsUserLocked = parametricPreference?.LockUserName ?? false;
            }
         }
      }

      // Falls back to the last username unless policy says not to display it.
      if (!IsUserLocked && !isUserFromParametric && Username == null)
      {
         var lastUsername = groupPolicies.DontDisplayLastUserName is true ? null : screen.Server?.ServerPreference?.LastUsername;
         Username = lastUsername;
      }

      if (!IsDomainLocked && !isDomainFromParametric)
      {
         var lastDomain = screen.Server?.ServerPreference?.LastDomain;
         // The last domain fills only a still-empty Domain, and only when it appears in the
         // visible server list.
         if (IsDomainVisible && serverDomains != null && lastDomain != null && serverDomains.Any(x => x.CompareNoCase(lastDomain) == 0) && Domain == null)
         {
            Domain = lastDomain;
         }
      }

      initAuthInfoDone = true;
   }

   /// <summary>
   /// Returns whether the username and domain can be submitted. The error starts as the screen's
   /// error, which is also copied into Error.
   /// </summary>
   private bool CheckUsernameAndDomain(out string error)
   {
      var res = true;
      error = null;

      var serverError = screen?.Error;
      error = Error = serverError;

      // An empty username fails, but the checks continue so domain defaults are still applied.
      if (string.IsNullOrEmpty(Username))
      {
         res = false;
      }

      if (Username.IsUserPrincipalName())
      {
         if (!IsDomainLocked)
         {
            IsDomainLocked = IsUserLocked;
         }
      }
      else if (Username.ParseSAMAccountName(out _, out var domainName))
      {
         // An unlocked domain takes the one parsed from the username, and the lock then follows
         // the user lock.
         if (!IsDomainLocked)
         {
            Domain = domainName;
            IsDomainLocked = IsUserLocked;
         }

         // A mismatch is an error only when the list has more than one entry. For example, with
         // ["CORP","LAB"] and "HR\ann", the message names HR.
         if (serverDomains != null && (!serverDomains.Any(x => x.CompareNoCase(Domain) == 0) || !serverDomains.Any(x => x.CompareNoCase(domainName) == 0)))
         {
            if (serverDomains?.Count > 1)
            {
               error = IsDomainLocked
                       ? string.Format(R.DomainNotInDomainList_Error, Domain)
                       : string.Format(R.DomainNotInDomainList_Error, domainName);
               res = false;
            }
         }
      }
      else
      {
         if (serverDomains?.Count > 1)
         {
            // A typed domain that is not in the list fails; if the list is hidden and the screen
            // is loaded, it is also cleared.
            if (!string.IsNullOrWhiteSpace(Domain) && !serverDomains.Any(x => x.CompareNoCase(Domain) == 0))
            {
               error = string.Format(R.DomainNotInDomainList_Error, Domain);
               if (!isDomainVisible && isAuthScreenLoaded)
               {
                  Domain = null;
               }
               res = false;
            }
            else if (string.IsNullOrEmpty(Domain) || !isDomainVisible)
            {
               // With the list hidden, a plain, unlocked username needs a domain; with it visible,
               // an empty Domain gets the last domain from the list or its first entry.
               if (!IsDomainVisible)
               {
                  if (!string.IsNullOrEmpty(Username) && !Username.ContainsDomain() && !isUserLocked)
                  {
                     error = string.Format(R.DomainNotSpecified_Error);
                     res = false;
                  }
               }
               else
                  Domain = serverDomains.FirstOrDefault(d => d.CompareNoCase(screen.Server?.ServerPreference?.LastDomain) == 0) ?? serverDomains.First();
            }

            // Only during load, with the list hidden and both username and domain locked or
            // parametric: Domain "CORP" and Username "ann" become "CORP\ann".
            if (!IsDomainVisible && !isAuthScreenLoaded && (IsUserLocked || isUserFromParametric) && (IsDomainLocked || isDomainFromParametric))
            {
               if (Domain.IsValidDomain() && !string.IsNullOrEmpty(Username) && !Username.IsSAMAccountName() && !Username.IsUserPrincipalName())
                  Username = Domain + "\\" + Username;
            }
         }
         else if (serverDomains?.Count == 1)
         {

            // With a single server domain, an empty Domain is filled with it.
            if (string.IsNullOrEmpty(Domain))
               Domain = serverDomains.FirstOrDefault();

            if (!IsDomainVisible && !isAuthScreenLoaded && (IsUserLocked || isUserFromParametric) && (IsDomainLocked || isDomainFromParametric))
            {
               if (Domain.IsValidDomain() && !string.IsNullOrEmpty(Username) && !Username.IsSAMAccountName() && !Username.IsUserPrincipalName())
                  Username = Domain + "\\" + Username;
            }
         }
         else
         {
            // A plain username is refused when the server list is null or empty.
            res = false;
         }
      }

      if (serverDomains != null && Domain != null)
      {
         // A domain from outside the list is added to the displayed list so the selector can show
         // it.
         if (!serverDomains.Any(x => x.CompareNoCase(Domain) == 0) && !DomainsDisplay.Any(x => x.CompareNoCase(Domain) == 0))
         {
            DomainsDisplay.Add(Domain);
         }

         // Is the Username is not in AD format then Ensures the domain should be valid.
         if (isAuthScreenLoaded && !isDomainLocked && !Username.IsSAMAccountName() && !serverDomains.Any(x => x.CompareNoCase(Domain) == 0))
         {
            // After load, the displayed list is reset to the server list and the first domain is
            // chosen; this clears the error text but not the result.
            domainsDisplay = new ObservableCollection<string>(serverDomains);
            Domain = serverDomains.FirstOrDefault();
            error = null;
         }

         RaisePropertyChanged(nameof(DomainsDisplay));
      }

      return res;
   }

   public WindowsPasswordAuthViewModel(IEventAggregator eventAggregator, IGroupPolicies groupPolicies)
   {
      this.eventAggregator = eventAggregator;
      this.groupPolicies = groupPolicies;
   }

   readonly IEventAggregator eventAggregator;
   DelegateCommand cancelCommand;
   DelegateCommand loginCommand;
   IAuthenticationScreen? screen;
   string username;
   SecureString password;
   string domain;
   ObservableCollection<string> domainsDisplay;
   List<string> serverDomains;
   IGroupPolicies groupPolicies;
   string error;
   bool isUserLocked;
   bool isPasswordLocked;
   bool isDomainLocked;
   bool isDomainVisible;
   /// <summary>
   /// Stays false during InitializeAuthenticationInfo so that CanLogin does not show validation
   /// errors while the fields are being filled.
   /// </summary>
   bool initAuthInfoDone;
   bool isUserFromParametric;
   bool isPasswordFromParametric;
   bool isDomainFromParametric;
   bool isErrorFooterVisible;
   bool isAuthScreenLoaded;
}

/*
 * Drives the smart card sign-in view: OnNavigatedTo reads an authentication screen from the
 * navigation parameters, fills the PIN, username hint and lock, hidden and blocked flags from the
 * server's preferences and screen values, and may submit at once. Login publishes
 * ServerConnectingEvent, then either continues authentication when the PIN is blocked or submits
 * PIN and hint, and wipes the PIN afterwards. The screen field is shared state set only by
 * OnNavigatedTo, so the commands and several properties expect navigation to have happened first.
 * Cancel cancels a re-authentication, submits empty credentials, or disconnects.
 */
using System;
using System.Security;
using System.Windows;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SmartCardAuthViewModel : BindableBase, INavigationAware
    {
        private IAuthenticationScreen screen;
        private DelegateCommand loginCommand;
        private DelegateCommand cancelCommand;
        private SecureString pin;
        private bool isPinLocked;
        private string usernameHint;
        private bool isUsernameHintLocked;
        private bool isUsernameHintEnabledFromBroker;
        private bool isUsernameHintHidden;
        private bool isPinBlocked;

        private bool isErrorFooterVisible;

        private readonly IEventAggregator eventAggregator;
        private readonly IStringLocalizer localizer;
        private readonly IGroupPolicies groupPolicies;
        public SmartCardAuthViewModel(IEventAggregator eventAggregator, IStringLocalizer localizer, IGroupPolicies groupPolicies)
        {
            this.eventAggregator = eventAggregator;
            this.localizer = localizer;
            this.groupPolicies = groupPolicies;
        }


        #region Command

        /// <summary>
        /// Pin?.Length is null when no PIN is set, and null &gt; 0 is false, so login stays
        /// disabled until one character is typed, unless the PIN is blocked, where login only
        /// continues authentication and needs no PIN.
        /// </summary>
        private bool CanLogin()
        {
            return Pin?.Length > 0 || IsPinBlocked;
        }

        /// <summary>
        /// Shared by the login command and by CancelCommand, which calls it with null PIN and hint.
        /// </summary>
        private void Login(SecureString pin, string usernameHint)
        {
            if (IsPinBlocked)
            {
                this.screen.Server.ContinueAuthentication();                                  
            }
            else
            {
                this.screen.Server.SubmitSmartCardAuth(pin, usernameHint);
            }
        }

        /// <summary>
        /// The PIN is cleared and dropped even when no screen is set; setting Pin to null also
        /// re-evaluates CanLogin, so the button disables after each attempt.
        /// </summary>
        private void Login()
        {
            if (null != screen)
            {
                eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
                Login(Pin, UsernameHint);
            }

            // Clear wipes the SecureString contents before the reference is released.
            Pin?.Clear();
            Pin = null;
        }

        #endregion Command

        #region Properties

        /// <summary>
        /// Gets the server URL.
        /// </summary>
        public string ServerUrl { get => screen?.Server.Uri.ToString(); }

        /// <summary>
        /// Gets the SmartCard server hiding setting.
        /// </summary>
        public bool IsHideServerInfo { get => screen?.Server?.IsHideServerInfo == true; }

        public string Error
        {
            get => error;
            set
            {
                // Computed before the error is stored: the footer shows only when the policy
                // footer text and the new error are both non-empty.
                IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);
                SetProperty(ref error, value);
            }
        }

        public string ErrorFooterText { get => groupPolicies.ErrorFooterText; }

        public bool IsErrorFooterVisible
        {
            get => isErrorFooterVisible;
            set => SetProperty(ref isErrorFooterVisible, value);
        }

        /// <summary>
        /// The setter raises CanExecuteChanged so the login button follows the PIN as it is typed
        /// or reset.
        /// </summary>
        public SecureString Pin
        {
            get => pin;
            set
            {
                SetProperty(ref pin, value);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsPinLocked
        {
            get => isPinLocked;
            set => SetProperty(ref isPinLocked, value);
        }

        public string UsernameHint
        {
            get => usernameHint;
            set => SetProperty(ref usernameHint, value);
        }

        public bool IsUsernameHintLocked
        {
            get => isUsernameHintLocked;
            set => SetProperty(ref isUsernameHintLocked, value);
        }

        public bool IsUsernameHintHidden
        {
            get => isUsernameHintHidden;
            set => SetProperty(ref isUsernameHintHidden, value);
        }

        /// <summary>
        /// A blocked PIN makes CanLogin true without a PIN, so the command is re-evaluated here
        /// too.
        /// </summary>
        public bool IsPinBlocked
        {
            get => isPinBlocked;
            set
            {
                SetProperty(ref isPinBlocked, value);
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string LoginButtonText
        {
            get => loginButtonText;
            set => SetProperty(ref loginButtonText, value);
        }

        /// <summary>
        /// Falls back to Untrusted until a screen has been received.
        /// </summary>
        public CertificateState ServerTrustState
        {
            get
            {
                if (null != screen)
                {
                    return screen.Server.ServerTrustState;
                }

                return CertificateState.Untrusted;
            }
        }

        /// <summary>
        /// Created on first use; CanLogin is asked again on each RaiseCanExecuteChanged.
        /// </summary>
        public DelegateCommand LoginCommand => loginCommand ?? (loginCommand = new DelegateCommand(Login, CanLogin));

        /// <summary>
        /// Reads screen.IsReAuthentication without a null check, so it needs a screen set by
        /// navigation. A non-re-authentication screen named "SmartCardAuth" with an unblocked PIN
        /// submits a null PIN and hint; any other case disconnects.
        /// </summary>
        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            if (screen.IsReAuthentication == true)
            {
                screen.Server.CancelLogin(screen.IsReAuthentication);
            }
            else
            {
                if (screen?.Name == "SmartCardAuth" && IsPinBlocked == false)
                {
                    this.Login(null, null);
                }
                else
                {
                    screen.Server.Disconnect(false);
                }
            }
        }));
        #endregion

        #region Interface - INavigationAware

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        private string loginButtonText;
        private string error;

        public void OnNavigatedTo(NavigationContext navigationContext)
        {           
            // Replaces the screen on every navigation, since IsNavigationTarget returns true and
            // this instance is reused.
            this.screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
            this.Error = screen.Error;
            var param = this.screen.Server.ParametricPreference;

            //NOTE: Reset input values on re-navigated.
            this.Pin = null;
            this.UsernameHint = null;
            // Copy gives the view model its own SecureString, so the Clear in Login wipes the copy
            // and leaves the preference's PIN intact.
            this.Pin = param?.SmartCardPIN?.Copy();
            // A preset PIN locks the input; a partner-app credential locks it as well, even with
            // no PIN, in which case Login may submit a null PIN.
            this.IsPinLocked = null != this.Pin;

            if (null == this.Pin && (screen.HasPartnerAppCredential == true))
            {
                this.IsPinLocked = true;
            }

            this.UsernameHint = param?.UsernameHint;
            // A preset hint locks the hint field; an empty or null one leaves it editable.
            this.IsUsernameHintLocked = !string.IsNullOrEmpty(this.UsernameHint);
            this.IsPinBlocked = screen.GetValue<bool>("@pinBlocked");

            // A blocked PIN turns the button into a Continue action that calls
            // ContinueAuthentication instead of submitting.
            this.LoginButtonText = IsPinBlocked ? (string)localizer["Continue.Text"] : (string)localizer["Login.Text"];

            this.isUsernameHintEnabledFromBroker = screen.GetValue<bool>("@usernameHintEnabled");
            // The hint field shows only when the broker enables it and the PIN is not blocked.
            this.IsUsernameHintHidden = !isUsernameHintEnabledFromBroker || IsPinBlocked;
            
            // Re-authentication screens show a default message only when the screen brought no
            // error of its own.
            if (screen?.Name == "SmartCardReAuth" && this.Error == null)
            {
                this.Error = (string)localizer["SmartCardReAuth.Text"];
            }

            // These properties are computed from screen and have no setters, so the view must be
            // told they changed.
            RaisePropertyChanged(nameof(ServerUrl));
            RaisePropertyChanged(nameof(IsHideServerInfo));
            RaisePropertyChanged(nameof(Error));
            RaisePropertyChanged(nameof(ServerTrustState));

            // With a locked PIN and no error the credentials are submitted immediately; after an
            // error the input is unlocked so the user can type a PIN instead of the preset being
            // submitted again.
            if (this.IsPinLocked)
            {
                if (this.Error == null)
                {
                    this.Login();
                }
                else
                {
                    this.IsPinLocked = false;
                }
            }
        }
        #endregion
    }
}

/*
 * View model for a SecurID PIN-change step, reached through Prism region navigation. OnNavigatedTo
 * takes the IAuthenticationScreen from the "screen" parameter, resets both PINs, copies the
 * screen's error and any preset new PIN, and raises notifications for the properties read from the
 * screen's server. The login command is enabled only while the new PIN has characters; it
 * publishes ServerConnectingEvent, submits both PINs to the server, then wipes and drops them. The
 * cancel action reads screen.Server, so OnNavigatedTo must run before cancel is executed.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;
using System.Security;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SecurIdPinChangeAuthViewModel : BindableBase, INavigationAware
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IGroupPolicies groupPolicies;

        private DelegateCommand cancelCommand;
        private DelegateCommand loginCommand;
        private IAuthenticationScreen screen;
        private string error;
        private SecureString newPin;
        private SecureString confirmPin;
        private bool isErrorFooterVisible;

        private bool CanLogin()
        {
            // A null NewPin makes the comparison null > 0, which is false, so the command stays
            // disabled until a PIN is typed.
            return NewPin?.Length > 0;
        }

        private void Login()
        {
            Login(newPin, confirmPin);
        }

        private void Login(SecureString newPin, SecureString confirmPin)
        {
            // Without a screen nothing is submitted, but the PINs below are still wiped.
            if (screen != null)
            {
                // Listeners learn the server is connecting before the PIN change is submitted.
                eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
                screen.Server.SubmitSecurIdPinChange(newPin, confirmPin);
            }

            // Clear wipes the SecureString contents; assigning null through the properties then
            // raises notifications and, through NewPin, disables the login command.
            NewPin?.Clear();
            ConfirmPin?.Clear();
            NewPin = null;
            ConfirmPin = null;
        }

        public string ServerUrl
        {
            get
            {
                // Yields null until a screen has been set.
                return screen?.Server.Uri.ToString();
            }
        }

        public bool IsHideServerInfo
        {
            get
            {
                // Comparing with true turns a null from either conditional step into false.
                return screen?.Server?.IsHideServerInfo == true;
            }
        }

        public CertificateState ServerTrustState
        {
            get
            {
                if (screen != null)
                {
                    return screen.Server.ServerTrustState;
                }
                // With no screen yet, the state reported is Trusted.
                return CertificateState.Trusted;
            }
        }

        public SecureString NewPin
        {
            get
            {
                return newPin;
            }
            set
            {
                SetProperty(ref newPin, value);
                // Re-evaluates CanLogin on every assignment, including the null set after a
                // submit.
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public SecureString ConfirmPin
        {
            get
            {
                return confirmPin;
            }
            set
            {
                // The confirmation PIN has no effect on whether login is enabled.
                SetProperty(ref confirmPin, value);
            }
        }

        private bool newPinBoxEnabled = true;
        public bool NewPinBoxEnabled
        {
            get
            {
                return newPinBoxEnabled;
            }
            private set
            {
                SetProperty(ref newPinBoxEnabled, value);
            }
        }

        private PasswordRevealMode pinBoxRevealMode = PasswordRevealMode.Hidden;
        public PasswordRevealMode PinBoxRevealMode
        {
            get
            {
                return pinBoxRevealMode;
            }
            private set
            {
                SetProperty(ref pinBoxRevealMode, value);
            }
        }

        public string Error
        {
            get
            {
                return error;
            }
            set
            {
                // Uses the incoming value, before it is stored: with footer text present, a null
                // or empty error hides the footer and any other error shows it.
                IsErrorFooterVisible = !string.IsNullOrEmpty(ErrorFooterText) && !string.IsNullOrEmpty(value);

                SetProperty(ref error, value);
            }
        }

        public string ErrorFooterText
        {
            get
            {
                // Read from group policies on every get; no change notification is raised for it.
                return groupPolicies.ErrorFooterText;
            }
        }

        public bool IsErrorFooterVisible
        {
            get
            {
                return isErrorFooterVisible;
            }
            set
            {
                SetProperty(ref isErrorFooterVisible, value);
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                // Built once on first access; screen is read only when the command runs.
                return cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
                {
                    screen.Server.Disconnect(false);
                }));
            }
        }

        public DelegateCommand LoginCommand
        {
            get
            {
                return loginCommand ?? (loginCommand = new DelegateCommand(Login, CanLogin));
            }
        }

        public SecurIdPinChangeAuthViewModel(IEventAggregator eventAggregator, IGroupPolicies groupPolicies)
        {
            this.eventAggregator = eventAggregator;
            this.groupPolicies = groupPolicies;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Only a screen named "SecurIdPinChange" reuses this instance; a missing parameter
            // gives a null name and false.
            string name = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen")?.Name;

            if (name?.Equals("SecurIdPinChange") == true)
            {
                return true;
            }

            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");

            // Clearing first means a screen without a preset PIN leaves both fields empty.
            NewPin = null;
            ConfirmPin = null;
            Error = screen.Error;

            // A true "@newPinReadOnly" value disables the new PIN box.
            NewPinBoxEnabled = !screen.GetValue<bool>("@newPinReadOnly");
            NewPin = screen.GetValue<SecureString>("@newPin");
            // A preset PIN of, say, four characters is shown Visible; a null or empty one stays
            // Hidden.
            PinBoxRevealMode = (newPin?.Length > 0) ?
                PasswordRevealMode.Visible : PasswordRevealMode.Hidden;

            // These getters derive from screen and have no setters, so they are announced here;
            // Error is raised again because SetProperty stays silent when the value is unchanged.
            RaisePropertyChanged(nameof(ServerUrl));
            RaisePropertyChanged(nameof(ServerTrustState));
            RaisePropertyChanged(nameof(Error));
            RaisePropertyChanged(nameof(IsHideServerInfo));
        }
    }
}

/*
 * View model for a SecurID waiting step, used only for a navigation screen named "SecurIdWait".
 * OnNavigatedTo stores the screen and announces the server address and hide flag that derive from
 * it. The login command publishes ServerConnectingEvent with the screen's server and then asks
 * that server to continue authentication.
 */
using Prism.Commands;
using Prism.Regions;
using Prism.Events;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class SecurIdWaitAuthViewModel : BindableBase, INavigationAware
    {
        private readonly IRegionManager regionManager;
        private readonly IEventAggregator eventAggregator;

        private DelegateCommand loginCommand;
        private IAuthenticationScreen screen;

        public string ServerUrl
        {
            get
            {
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

        public DelegateCommand LoginCommand
        {
            get
            {
                return loginCommand ?? (loginCommand = new DelegateCommand(Login));
            }
        }

        private void Login()
        {
            // Before any navigation has set a screen, the command does nothing.
            if (screen != null)
            {
                eventAggregator.GetEvent<ServerConnectingEvent>().Publish(screen.Server);
                screen.Server.ContinueAuthentication();
            }
        }

        public SecurIdWaitAuthViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            this.regionManager = regionManager;
            this.eventAggregator = eventAggregator;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // A missing screen parameter gives a null name, so this instance is not reused.
            string name = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen")?.Name;

            if (name?.Equals("SecurIdWait") == true)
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

            RaisePropertyChanged(nameof(ServerUrl));
            RaisePropertyChanged(nameof(IsHideServerInfo));
        }
    }
}

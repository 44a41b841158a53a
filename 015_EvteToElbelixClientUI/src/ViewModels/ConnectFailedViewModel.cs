/*
 * Shows a failed connection attempt. Navigation passes in the server and the error text, the
 * footer text comes from group policy, and Cancel disconnects the server.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Events;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    internal class ConnectFailedViewModel : BindableBase, INavigationAware
    {
        private ILogger logger;
        private IGroupPolicies groupPolicies;
        private DelegateCommand cancelCommand;
        private IServer server;
        private string error;

        public string Error
        {
            get => error;
            set => SetProperty(ref error, value);
        }

        public string ErrorFooterText => groupPolicies.ErrorFooterText;

        public DelegateCommand CancelCommand => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
        {
            // The null check covers a cancel that comes before any navigation has set the server.
            server?.Disconnect(false);
        }));

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true reuses this instance, so each navigation replaces the server and the
            // error.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Expects ConnectionFailedEventArgs under the "args" key. Error is assigned through
            // its setter, so the view is notified.
            ConnectionFailedEventArgs args = navigationContext.Parameters.GetValue<ConnectionFailedEventArgs>("args");
            server = args.Server;
            Error = args.Error;
            logger.LogInformation($"Connection to server {server.Uri} failed: {Error}");
        }

        public ConnectFailedViewModel(ILogger logger, IGroupPolicies groupPolicies)
        {
            this.logger = logger;
            this.groupPolicies = groupPolicies;
        }
    }
}

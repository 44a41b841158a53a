/*
 * Backs the connecting view: navigation takes the server from the "server" parameter and registers
 * a hook on the general-error event, which reports that server's errors to the server service as a
 * failed connection. Cancel tells the server its authentication was canceled and then disconnects
 * it. The hook lives from OnNavigatedTo until OnNavigatedFrom disposes its token.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.NativeMethods;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   /// <summary>
   /// View model for <see cref="Views.Connecting"/>
   /// </summary>
   internal class ConnectingViewModel : BindableBase, INavigationAware
   {
      private readonly IEventAggregator eventAggregator;
      private readonly IServerService serverService;
      public DelegateCommand CancelCommand
      {
         get => cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
         {
            // Null-conditional calls make Cancel do nothing before navigation has supplied a
            // server.
            server?.AuthenticationCanceled();
            server?.Disconnect(false);
         }));
      }
      #region Implementation of INavigationAware
      /// <summary>
      /// Always true, so the region reuses this instance for every navigation request.
      /// </summary>
      public bool IsNavigationTarget(NavigationContext navigationContext) => true;
      public void OnNavigatedFrom(NavigationContext navigationContext) => generalErrorToken.Dispose();
      public void OnNavigatedTo(NavigationContext navigationContext)
      {
         server = navigationContext.Parameters.GetValue<IServer>("server");
         generalErrorToken = eventAggregator.GetEvent<Events.ServerGeneralErrorEvent>().RegisterHook(args =>
         {
            // Errors raised for any other server get false and are not reported here.
            if (server != args.Server)
            {
               return false;
            }

            serverService.ConnectionFailed(server, args.Message);
            return true;
         });
      }
      #endregion

      #region Constructors
      public ConnectingViewModel(IEventAggregator eventAggregator, IServerService serverService)
      {
         this.eventAggregator = eventAggregator;
         this.serverService = serverService;
      }
      #endregion

      #region Privates
      private DelegateCommand cancelCommand;
      private IServer server;
      private Events.IEventHookToken generalErrorToken;
      #endregion
   }
}

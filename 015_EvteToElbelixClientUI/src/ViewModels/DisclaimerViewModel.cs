/*
 * Backs the disclaimer step of server authentication. The region picks this view only for screens
 * named "Disclaimer". Navigation stores the screen and raises change for each bound property so
 * the view rereads them. Accept publishes a connecting event for the server and then resumes
 * authentication, while Cancel cancels the login, passing whether this is a re-authentication.
 */
using System;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   public class DisclaimerViewModel : Prism.Mvvm.BindableBase, Prism.Regions.INavigationAware
   {
      // This is a ReadOnly property that returns the current Server URL from the screen associated with this DisclaimerViewModel instance.
      public string ServerUrl => screen?.Server.Uri.ToString();

      // This is a ReadOnly property that indicates whether the current screen's Server instance has its IsHideServerInfo property set to true.
      public bool IsHideServerInfo => screen?.Server?.IsHideServerInfo ?? false;

      /// <summary>
      /// Reports Trusted until navigation has supplied a screen.
      /// </summary>
      public CertificateState ServerTrustState => screen?.Server.ServerTrustState ?? CertificateState.Trusted;

      public string DisclaimerText => screen?.GetValue<string>("@disclaimer");

      public DelegateCommand CancelCommand
      {
         get => cancelCommand ?? (cancelCommand = new DelegateCommand(() => 
         {
            screen.Server.CancelLogin(screen.IsReAuthentication);
         }));
      }

      public DelegateCommand AcceptCommand
      {
         get => acceptCommand ?? (acceptCommand = new DelegateCommand(this.Accept));
      }

      private void Accept()
      {
         // Does nothing until a screen is set; otherwise the connecting event goes out before
         // authentication resumes.
         if (screen != null)
         {
            eventAggregator.GetEvent<Events.ServerConnectingEvent>().Publish(screen.Server);
            screen.Server.ContinueAuthentication();
         }
      }

      public bool IsNavigationTarget(NavigationContext navigationContext)
      {
         var screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
         // A missing screen or any other name returns false, so this instance is not reused for
         // that navigation.
         if (screen?.Name == "Disclaimer")
         {
            return true;
         }

         return false;
      }
      public void OnNavigatedFrom(NavigationContext navigationContext) {}

      // Set this DisclaimerViewModel's screen to the supplied screen parameter.
      public void OnNavigatedTo(NavigationContext navigationContext)
      {
         screen = navigationContext.Parameters.GetValue<IAuthenticationScreen>("screen");
         // Every bound property is derived from screen, so each is raised by name after the field
         // changes.
         RaisePropertyChanged("ServerUrl");
         RaisePropertyChanged("IsHideServerInfo");
         RaisePropertyChanged("ServerTrustState");
         RaisePropertyChanged("DisclaimerText");

      }

      public DisclaimerViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
      {
         this.regionManager = regionManager;
         this.eventAggregator = eventAggregator;
      }

      private readonly IRegionManager regionManager;
      private readonly IEventAggregator eventAggregator;
      private DelegateCommand cancelCommand;
      private DelegateCommand acceptCommand;
      private IAuthenticationScreen screen;
   }
}

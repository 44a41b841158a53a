/*
 * Opens the About screen in one of two ways. It either shows it as a modeless dialog through the
 * injected dialog service, or publishes a navigation event so that a subscriber can switch to it
 * as a page.
 */
namespace EvteTo.Elbelix.Client.UI.Services
{
    using Prism.Events;
    using EvteTo.Elbelix.Client.Events;
    using EvteTo.Elbelix.Client.UI.Contracts;

    public class AboutViewService : IAboutViewService
    {
        private readonly IDialogServiceEx dialogService;
        private readonly IEventAggregator eventAggregator;


        public IDialogWindowEx ShowDialog()
        {
            // The returned window lets the caller keep hold of the dialog, which does not block.
            return dialogService.ShowModaless("AboutView", null, null);
        }

        public void NavigateToPage()
        {
            eventAggregator.GetEvent<AboutViewNavigationEvent>().Publish();
        }

        public AboutViewService(IDialogServiceEx dialogService, IEventAggregator eventAggregator)
        {
            this.dialogService = dialogService;
            this.eventAggregator = eventAggregator;
        }
    }
}

/*
 * Shows sessions as USB-redirection views and keeps only the selected one active. Changing the
 * selection deactivates the old view and activates the new one. When the view model itself becomes
 * inactive, the selected view is deactivated too.
 */
namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.UI.Contracts;

    internal class UsbRedirectionSettingViewModel : SessionsViewModel
    {
        protected override ISessionView CreateSessionView(ISession session)
        {
            return sessionViewFactory.CreateSessionUsbView(session);
        }

        protected override void OnSelectedSessionChanged(ISessionView oldValue, ISessionView newValue)
        {
            oldValue?.OnDeactivated();
            newValue?.OnActivated();
        }

        public UsbRedirectionSettingViewModel(ISessionViewFactory sessionViewFactory) : base(sessionViewFactory)
        {
            IsActiveChanged += (_, _) =>
            {
                if (!IsActive)
                {
                    SelectedSession?.OnDeactivated();
                }
            };
        }
    }
}

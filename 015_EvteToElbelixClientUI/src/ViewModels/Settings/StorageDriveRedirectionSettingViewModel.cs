/*
 * Storage drive redirection page with one storage view per meaningful session. Changing the
 * selected session deactivates the old view and activates the new one, which rebuilds its drive
 * list.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class StorageDriveRedirectionSettingViewModel : SessionsViewModel
    {
        public string Title { get; }
            = Resources.StorageDriveSetting_ExclusiveSharing;

        public StorageDriveRedirectionSettingViewModel(ISessionViewFactory sessionViewFactory) : base(sessionViewFactory)
        {
        }

        protected override ISessionView CreateSessionView(ISession session)
        {
            return sessionViewFactory.CreateSessionStorageView(session);
        }

        /// <summary>
        /// On the first selection made by Sessions the old value is null, so only activation runs.
        /// </summary>
        protected override void OnSelectedSessionChanged(ISessionView oldValue, ISessionView newValue)
        {
            oldValue?.OnDeactivated();
            newValue?.OnActivated();
        }
    }
}

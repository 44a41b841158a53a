/*
 * Lists one session's storage drives as drive views for the settings page and turns the session's
 * drive state into localized text. The list is rebuilt from the session each time the view is
 * activated, using views created by the factory. Views from the previous activation are disposed
 * first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public class SessionStorageViewModel : SessionViewModel
    {
        public string StorageDriveSessionStateText
        {
            get
            {
                // Example: while the session is still Initializing and no drive views exist, the
                // page shows the NotAvailable text instead of the Initializing description.
                if (session.StorageDriveSessionState == StorageDriveSessionState.Initializing && !storageDrives.Any())
                {
                    return (string) localizer["StorageDriveSessionState.NotAvailable"];
                }

                return session.StorageDriveSessionState.GetDescription(localizer);
            }
        }

        public ObservableCollection<IStorageDriveView> StorageDrives => storageDrives;

        private ObservableCollection<IStorageDriveView> storageDrives = new ObservableCollection<IStorageDriveView>();

        public SessionStorageViewModel(ISession session, ISessionViewFactory sessionViewFactory, IStringLocalizer localizer) : base(session, sessionViewFactory, localizer)
        {
        }

        public override void OnActivated()
        {
            // Previous views are disposed before the clear; a view that is not IDisposable is
            // simply dropped.
            foreach (var storageDriveView in StorageDrives)
            {
                (storageDriveView as IDisposable)?.Dispose();
            }
            StorageDrives.Clear();

            // Each drive gets a fresh view from the factory, bound to this session.
            foreach (var storageDrive in session.EnumerateStorageDrives())
            {
                var storageDriveView = sessionViewFactory.CreateStorageDriveView(storageDrive, session);
                StorageDrives.Add(storageDriveView);
            }
        }

        /// <summary>
        /// Nothing is released here; the views stay until the next activation rebuilds them.
        /// </summary>
        public override void OnDeactivated()
        {
        }
    }
}

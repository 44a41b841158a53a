/*
 * Base for server settings pages that show one entry per session. On navigation it filters the
 * server's sessions down to those worth showing, and Sessions turns them into session views
 * through the derived CreateSessionView, desktops first. Reading Sessions also selects the first
 * view. Derived pages override OnSelectedSessionChanged to react to selection changes.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public abstract class SessionsViewModel : ServerSettingViewModelBase
    {
        protected abstract ISessionView CreateSessionView(ISession session);

        /// <summary>
        /// Setting this also raises HasMeaningfulSession and Sessions, so bindings rebuild the
        /// session views from the new set.
        /// </summary>
        public IEnumerable<ISession> MeaningfulSessions
        {
            get => meaningfulSessions;
            set
            {
                SetProperty(ref meaningfulSessions, value);
                RaisePropertyChanged(nameof(HasMeaningfulSession));
                RaisePropertyChanged(nameof(Sessions));
            }
        }

        /// <summary>
        /// Each read creates new views and selects the first one, so repeated reads replace the
        /// selection with a fresh view.
        /// </summary>
        public IList<ISessionView> Sessions
        {
            get
            {
                var sessionViews = new List<ISessionView>();
                // OrderBy on a bool puts false first, so non-application sessions come before
                // application sessions; the sort is stable within each group.
                foreach (var session in MeaningfulSessions.OrderBy( s => s.IsApplication))
                {
                    sessionViews.Add(CreateSessionView(session));
                }

                // SelectedSession setter would trigger async task(OnActivated), so keep the order after everything is ready.
                SelectedSession = sessionViews.FirstOrDefault();
                return sessionViews;
            }
        }

        /// <summary>
        /// MeaningfulSessions holds a deferred Where query, so this re-runs the filter against the
        /// server's current sessions.
        /// </summary>
        public bool HasMeaningfulSession => MeaningfulSessions.Any();

        public ISessionView SelectedSession
        {
            get => selectedSession;
            set
            {
                // The hook runs before the field changes and even when the same view is assigned
                // again, so it sees both the old and the new view.
                OnSelectedSessionChanged(selectedSession, value);
                SetProperty(ref selectedSession, value);
            }
        }

        protected virtual void OnSelectedSessionChanged(ISessionView oldValue, ISessionView newValue) {}

        protected readonly ISessionViewFactory sessionViewFactory;
        private IEnumerable<ISession> meaningfulSessions;
        private ISessionView selectedSession;

        public SessionsViewModel(ISessionViewFactory sessionViewFactory)
        {
            this.sessionViewFactory = sessionViewFactory;
        }

        /// <summary>
        /// The filter keeps a session only when it is not a collaboration, not in prelaunch mode,
        /// has remotable content, and is a desktop or has a running app. Example: an application
        /// session with no running apps is dropped.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // Collaboration session should be shown in another farm, no need to consider
            // excluding sessions which maybe available from another farm.
            // But still need to exclude.
            MeaningfulSessions = Server.Sessions.Where(s => !s.IsCollaboration
                       && !s.InPrelaunchMode
                       && s.HasRemotableContent
                       && (s.IsDesktop || s.RunningApplications.Any()));
        }
    }
}

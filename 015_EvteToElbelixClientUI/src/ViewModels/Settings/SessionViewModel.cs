/*
 * Base for a per-session settings page. It holds the session, view factory and localizer, and
 * derives a display name and image from the session. A desktop session uses its own name and a
 * desktop image; other sessions use the first running application's name and icon. Name, Image and
 * the running-application list are computed on first read and cached for the life of the view.
 * Derived pages supply OnActivated and OnDeactivated.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    public abstract class SessionViewModel : BindableBase, ISessionView
    {
        protected readonly ISession session;
        protected readonly ISessionViewFactory sessionViewFactory;
        protected readonly IStringLocalizer localizer;
        private string name;
        private string image;
        protected List<IRunningApplication> runningApps;

        /// <summary>
        /// Yields null rather than throwing when there is no session.
        /// </summary>
        protected ISessionPreference Preference => session?.Preference;

        /// <summary>
        /// Cached after the first read; a null result is not kept and is recomputed on the next
        /// read.
        /// </summary>
        public virtual string Name => name ?? (name = GetSessionName());

        private string GetSessionName()
        {
            // Return desktop name for desktop sessions. If only apps, just display
            // first one app name (There can be multiple and always one main).
            if (session.IsDesktop)
            {
                return session.Name;
            }

            // Example: an application session running two apps shows the first app's name. With no
            // running apps, it shows the localized ApplicationSetting text.
            return RunningApps.FirstOrDefault()?.Name ?? (string) localizer["ApplicationSetting.Text"];
        }

        public string Image
        {
            get
            {
                // A null or empty cached path is recomputed on each read.
                if (string.IsNullOrEmpty(image))
                {
                    if (session.IsDesktop)
                    {
                        image = "/Assets/desktop.png";
                    }
                    else
                    {
                        // Falls back to the generic application image when there is no running app
                        // or the first app has no icon.
                        image = RunningApps.FirstOrDefault()?.Icon ?? "/Assets/application.png";
                    }
                }
                return image;
            }
        }
        /// <summary>
        /// Read from the session once and then cached; Name and Image both go through this
        /// property.
        /// </summary>
        public virtual IList<IRunningApplication> RunningApps => runningApps ??= session.RunningApplications;

        public SessionViewModel(ISession session, ISessionViewFactory sessionViewFactory, IStringLocalizer localizer)
        {
            this.session = session;
            this.sessionViewFactory = sessionViewFactory;
            this.localizer = localizer;
        }

        public abstract void OnActivated();
        public abstract void OnDeactivated();
    }
}

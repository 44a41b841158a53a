/*
 * Wraps an AppExtensionInfo element that holds AppId and AppName attributes plus one Extension
 * child per extension, and exposes those children as AppExtension wrappers over the same elements.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    public class AppExtensionInfo : IAppExtensionInfo
    {
        public XElement Preference { get; private set; }

        public string AppId { get => Preference?.GetAttributeValue<string>("AppId"); }
        public string AppName { get => Preference?.GetAttributeValue<string>("AppName"); }

        public IEnumerable<IAppExtension> Extensions
        {
            // The query is deferred, so each enumeration wraps the Extension children present at
            // that moment.
            get => Preference.Elements("Extension").Select(e => new AppExtension(e));
            set
            {
                // RemoveNodes drops every child but keeps the AppId and AppName attributes. Each
                // extension is then rebuilt from only its Name and DisplayName.
                Preference.RemoveNodes();

                foreach (var extension in value)
                {
                    Preference.Add(new AppExtension(extension.Name, extension.DisplayName).Preference);
                }
            }
        }

        public AppExtensionInfo(XElement preference)
        {
            Preference = preference ?? new XElement("AppExtensionInfo");
        }

        public AppExtensionInfo(string appId, string appName, IEnumerable<IAppExtension> extensions) : this(null)
        {
            Preference.SetAttributeValue("AppId", appId);
            Preference.SetAttributeValue("AppName", appName);

            Extensions = extensions;
        }
    }
}

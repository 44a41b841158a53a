/*
 * Keeps file redirection settings as a FileRedirection element with one AppExtensionInfo child per
 * application, and reads and writes them through AppExtensionInfo wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Preferences
{
    public class FileRedirection : IFileRedirection
    {
        #region Properties - IFileRedirection

        public XElement Preference { get; private set; }

        public IEnumerable<IAppExtensionInfo> AppExtensionInfos
        {
            // Children with an empty AppId are skipped when read.
            get => Preference.Elements("AppExtensionInfo").Where(e => !string.IsNullOrEmpty(e.Attribute("AppId").Value))
                .Select(e => new AppExtensionInfo(e));
            set
            {
                // RemoveAll clears attributes as well as children. Only entries with a non-empty
                // AppId and at least one extension are then rebuilt, so an entry with no
                // extensions is dropped.
                Preference.RemoveAll();

                foreach (var appExtensionInfo in value)
                {
                    if (appExtensionInfo.Extensions.Any() && !string.IsNullOrEmpty(appExtensionInfo.AppId))
                    {
                        var preference = new AppExtensionInfo(appExtensionInfo.AppId, appExtensionInfo.AppName, 
                            appExtensionInfo.Extensions);
                        Preference.Add(preference.Preference);
                    }
                }
            }
        }

        #endregion

        #region Constructors

        public FileRedirection(XElement preference)
        {
            Preference = preference ?? new XElement("FileRedirection");
        }

        /// <summary>
        /// The cast picks the XElement constructor, since a bare null would match both
        /// constructors.
        /// </summary>
        public FileRedirection(IEnumerable<IAppExtensionInfo> appExtensionInfos) : this((XElement)null)
        {
            AppExtensionInfos = appExtensionInfos;
        }

        #endregion
    }
}

/*
 * Maps one ShortCut element to a launch item ID and a list of paths. The ID is held in the
 * element's LaunchItemId attribute, and each path is held as the Path attribute of a
 * ShortCutsPaths child, in document order.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// Manage a shortcut preference.
    /// Subelements are handled by api calls.
    /// </summary>
    public class ShortcutPreference : IShortcutPreference
    {
        public XElement? Preference { get; private set; }

        public string? LaunchItemID => Preference?.GetAttributeValue<string>("LaunchItemId");

        public List<string> ShortcutPaths
        {
            get
            {
                var paths = new List<string>();
                foreach (var path in Preference.Elements("ShortCutsPaths"))
                {
                    paths.Add(path.GetAttributeValue<string>("Path")!);
                }
                return paths;
            }

            set
            {
                // RemoveNodes drops only child nodes, so the LaunchItemId attribute survives while
                // the path list is replaced in the given order.
                Preference.RemoveNodes();
                foreach (var path in value)
                {
                    Preference.RequireElement("ShortCutsPaths", "Path", path);
                }
            }
        }

        public ShortcutPreference(XElement? preference)
        {
            Preference = preference ?? new XElement("ShortCut");
        }

        /// <summary>
        /// Creates a detached ShortCut element that carries only the given ID.
        /// </summary>
        public ShortcutPreference(string id) : this((XElement?)null)
        {
            Preference.SetAttributeValue("LaunchItemId", id);
        }
    }
}

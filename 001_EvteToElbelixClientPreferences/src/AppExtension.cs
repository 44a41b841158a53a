/*
 * Wraps one Extension XML element whose Name and Display-name attributes are read straight from
 * the element, so the wrapper keeps no copy of them; the second constructor builds a fresh element
 * and fills both attributes.
 */
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    public class AppExtension : IAppExtension
    {
        public XElement Preference { get; private set; }

        public string Name { get => Preference?.GetAttributeValue<string>("Name"); }
        public string DisplayName { get => Preference?.GetAttributeValue<string>("Display-name"); }

        public AppExtension(XElement preference)
        {
            Preference = preference ?? new XElement("Extension");
        }

        public AppExtension(string name, string displayName) : this(null)
        {
            Preference.SetAttributeValue("Name", name);
            Preference.SetAttributeValue("Display-name", displayName);
        }
    }
}

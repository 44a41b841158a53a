/*
 * Wraps one SecondaryServer element: reads its name attribute into a Uri, or builds a new detached
 * element naming a given Uri on each Preference read.
 */
using System;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    class SecondaryServer
    {

        public const string ElementName = "SecondaryServer";

        public SecondaryServer(XElement element)
        {
            Uri = element.GetAttributeValue<string>("name").BuildHttpsUri().Authority();
        }

        public SecondaryServer(Uri uri)
        {
            Uri = uri;
        }


        public XElement Preference { get => new XElement(ElementName, new XAttribute("name", Uri)); }

        public Uri Uri { get; private set; }
    }
}

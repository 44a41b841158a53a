/*
 * An extension entry: its names plus its raw Preference XML element.
 */
using System.Xml.Linq;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IAppExtension
    {
        XElement Preference { get; }
        string Name { get; }
        string DisplayName { get; }
    }
}

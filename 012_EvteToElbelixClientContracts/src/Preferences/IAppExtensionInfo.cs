/*
 * Groups an app's extensions under its id and name, alongside the app's Preference XML; Extensions
 * is settable.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IAppExtensionInfo
    {
        XElement Preference { get; }
        string AppId { get; }
        string AppName { get; }
        IEnumerable<IAppExtension> Extensions { get; set; }
    }
}

/*
 * Holds Preference XML plus a settable sequence of per-app extension infos, forming a tree.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IFileRedirection
    {
        XElement Preference { get; }
        IEnumerable<IAppExtensionInfo> AppExtensionInfos { get; set; }
    }
}

using System.Collections.Generic;
using System.Security;
using System.Xml.Linq;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    /// <summary>
    /// Shortcut paths created for one launch item, backed by the raw XElement in Preference.
    /// </summary>
    public interface IShortcutPreference
    {
        /// <summary>
        /// access to the raw preference data. Use at your own risk
        /// </summary>
        XElement Preference { get; }

        /// <summary>
        /// Identifies the launch item the ShortcutPaths belong to.
        /// </summary>
        string LaunchItemID { get; }

        List<string> ShortcutPaths { get; set; }
    }
}

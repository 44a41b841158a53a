/*
 * Describes the jump list entry for a server itself, loaded from the BrokerName and
 * BrokerArguments attributes or built from a server, and always shows one fixed icon.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    public class BrokerJumpListItem : IJumpListItem
    {
        /// <summary>
        /// The icon path for Server entitlement.
        /// </summary>
        private static string serverDefaultIconWithPath;

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }

        public string Arguments { get; }

        /// <summary>
        /// No stored icon is read, so every instance returns the same path.
        /// </summary>
        public string IconPath => serverDefaultIconWithPath;

        /// <summary>
        /// Runs once before the type is first used, resolving Assets\server.ico beside the
        /// executing assembly's file.
        /// </summary>
        static BrokerJumpListItem() 
        {
            // Build the default Server icon path.
            serverDefaultIconWithPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Assets"), "server.ico");
        }

        public BrokerJumpListItem(XElement preference)
        {
            Name = preference.GetAttributeValue<string>("BrokerName");
            Arguments = preference.GetAttributeValue<string>("BrokerArguments");
        }

        public BrokerJumpListItem(IServer server)
        {
            Name = server.Name;
            Arguments = BuildArguments(server);
        }

        private string BuildArguments(IServer server)
        {
            // Passes null for the user, the entitlement and the query, unlike the entitlement
            // items.
            return server.ServerPreference.Uri.BuildEvteToViewUri(null, null, null);
        }
    }
}

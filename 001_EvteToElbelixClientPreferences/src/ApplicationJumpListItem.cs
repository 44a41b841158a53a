/*
 * Describes an application jump list entry. It is either loaded from the ApplicationName,
 * ApplicationArguments and JumpListIconPath attributes of a stored element or built from a server
 * and an entitlement. When built, Arguments is a launch URI made by BuildEvteToViewUri from the
 * user, the entitlement id and an optional domain query.
 */
using System.Linq;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    // A preference for a Application JumpList item.
    public class ApplicationJumpListItem : IJumpListItem
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Arguments
        /// </summary>
        public string Arguments { get; }

        public string IconPath { get; }

        public ApplicationJumpListItem(XElement preference)
        {
            Name = preference.GetAttributeValue<string>("ApplicationName");
            Arguments = preference.GetAttributeValue<string>("ApplicationArguments");
            IconPath = preference.GetAttributeValue<string>("JumpListIconPath");
        }

        public ApplicationJumpListItem(IServer server, string entitlementName, string entitlementId, string iconPath)
        {
            Name = entitlementName;
            Arguments = BuildArguments(server, entitlementId);
            IconPath = iconPath;
        }

        private string BuildArguments(IServer server, string entitlementId)
        {
            // Try to parse domain name from the full user name
            string userName;
            string domainName;
            // If ParseSAMAccountName returns false, the connection's UserName and DomainName are
            // used unchanged.
            if (!server.ServerConnection.UserName.ParseSAMAccountName(out userName, out domainName))
            {
                userName = server.ServerConnection.UserName;
                domainName = server.ServerConnection.DomainName;
            }

            // Build URL parameters
            string paramString = "";

            if (!string.IsNullOrEmpty(domainName))
            {
                // The query is added only for a non-empty domain. With an empty base,
                // AddQueryString yields for example ?domainName=CORP; otherwise the string stays
                // empty.
                paramString = Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(paramString, "domainName", domainName);
            }

            return server.ServerPreference.Uri.BuildEvteToViewUri(userName, entitlementId, paramString);
        }
    }
}

/*
 * Describes a desktop jump list entry, either read from the DesktopName, DesktopArguments and
 * JumpListIconPath attributes of a stored element or built from a server and an entitlement. In
 * both cases a null or empty icon path falls back to Assets\desktop.ico beside the executing
 * assembly. Built entries get a launch URI whose query carries the domain, protocol and layout.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    public class DesktopJumpListItem : IJumpListItem
    {
        /// <summary>
        /// The icon path for Desktop entitlement.
        /// </summary>
        private static string desktopDefaultIconWithPath;

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Arguments
        /// </summary>
        public string Arguments { get; }

        public string IconPath { get; }

        static DesktopJumpListItem()
        {
            // Build the default Desktop icon path.
            desktopDefaultIconWithPath = Path.Combine(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Assets"), "desktop.ico");
        }

        public DesktopJumpListItem(XElement preference)
        {
            Name = preference.GetAttributeValue<string>("DesktopName");
            Arguments = preference.GetAttributeValue<string>("DesktopArguments");
            IconPath = preference.GetAttributeValue<string>("JumpListIconPath");
            if (string.IsNullOrEmpty(IconPath))
            {
                IconPath = desktopDefaultIconWithPath;
            }
        }

        public DesktopJumpListItem(IServer server, string entitlementName, string entitlementId, string protocol, string desktopLayout, string iconPath)
        {
            Name = entitlementName;
            Arguments = BuildArguments(server, entitlementId, protocol, desktopLayout);
            IconPath = string.IsNullOrEmpty(iconPath) ? desktopDefaultIconWithPath : iconPath;
        }

        private string BuildArguments(IServer server, string entitlementId, string protocol, string desktopLayout)
        {
            // With no server, connection, server URI or host, Arguments is the empty string and no
            // URI is built.
            if (server == null || server.ServerConnection == null || server.Uri == null || server.Uri.Host == null)
            {
                return "";
            }

            // Try to parse domain name from the full user name
            string userName;
            string domainName;
            // A user name that ParseSAMAccountName can split supplies both parts; otherwise the
            // connection's UserName and DomainName are taken as they are.
            if (!server.ServerConnection.UserName.ParseSAMAccountName(out userName, out domainName))
            {
                userName = server.ServerConnection.UserName;
                domainName = server.ServerConnection.DomainName;
            }

            // Build URL parameters
            string paramString = "";

            if (!string.IsNullOrEmpty(domainName))
            {
                paramString = Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(paramString, "domainName", domainName);
            }

            // Each AddQueryString call appends with ? the first time and & after that, escaping
            // the value. For example, domain CORP, protocol p1 and layout L give
            // ?domainName=CORP&desktopProtocol=p1&desktopLayout=L.
            if (!string.IsNullOrEmpty(protocol))
            {
                paramString = Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(paramString, "desktopProtocol", protocol);
            }

            // Unlike the domain and protocol, the layout parameter is added without an emptiness
            // check.
            paramString = Microsoft.AspNetCore.WebUtilities.QueryHelpers.AddQueryString(paramString, "desktopLayout", desktopLayout);

            return server.ServerPreference.Uri.BuildEvteToViewUri(userName, entitlementId, paramString);
        }
    }
}

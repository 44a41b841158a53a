/*
 * Parses protocol names, picks a protocol from a supported set, and decides the certificate check
 * mode used for protocol connections.
 */
using System.Collections.Generic;
using System.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class RemoteProtocolExtensions
    {
        public static RemoteProtocol? ValueToRemoteProtocol(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            // Names match in any letter case, so "blast" and "Blast" both give Blast.
            switch (value.ToUpper())
            {
                case "BLAST":
                    return RemoteProtocol.Blast;

                case "PCOIP":
                    return RemoteProtocol.PCoIP;

                case "RDP":
                    return RemoteProtocol.RDP;
                default:
                    return null;
            }
        }

        public static bool IsValidRemoteDesktopProtocol(this string value)
        {
            return value.ValueToRemoteProtocol() != null;
        }

        /// <summary>
        /// Returns the requested protocol only when the set contains it; otherwise the default is
        /// returned without being checked against the set. Example: with supported {Blast, RDP},
        /// the request PCoIP and the default Blast, the result is Blast.
        /// </summary>
        public static RemoteProtocol? GetSupportedProtocol(
            this IEnumerable<RemoteProtocol>? supportedProtocols,
            RemoteProtocol? protocol,
            RemoteProtocol? defaultProtocol = null)
        {
            if (protocol != null)
            {
                // A null set yields a null result here, which is not true, so the default is used.
                var isSupported = supportedProtocols?.Contains(protocol.Value);
                if (isSupported == true)
                {
                    return protocol;
                }
            }

            return defaultProtocol;
        }

        /// <summary>
        /// Order: policy cert mode, then policy SSL proxy flag, then preference cert mode, then
        /// preference SSL proxy flag. An allowed proxy maps to Thumbprint_or_PKI, otherwise Thumbprint_and_PKI.
        /// </summary>
        public static ProtocolConnectionCertCheckMode GetProtocolCertMode(IPreference preference, IGroupPolicies groupPolicies)
        {
            // A policy value ends the search even when the proxy flag is false, so preferences are
            // consulted only when both policy fields are null. Null arguments throw on the first
            // member access.
            if (groupPolicies.ProtocolCertCheckMode.HasValue)
                return groupPolicies.ProtocolCertCheckMode.Value;
            else if (groupPolicies.AllowSSLProxy.HasValue)
                return groupPolicies.AllowSSLProxy.Value
                    ? ProtocolConnectionCertCheckMode.Thumbprint_or_PKI
                    : ProtocolConnectionCertCheckMode.Thumbprint_and_PKI;
            else if (preference.ProtocolCertCheckMode.HasValue)
                return preference.ProtocolCertCheckMode.Value;
            else
                return preference.SSLProxyAllowed
                    ? ProtocolConnectionCertCheckMode.Thumbprint_or_PKI
                    : ProtocolConnectionCertCheckMode.Thumbprint_and_PKI;
        }
    }
}

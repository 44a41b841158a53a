using System;

namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// Connection details for one server entry; the same server can also be reached from a URI,
    /// which IsFromURI records.
    /// </summary>
    public interface IServerConnection
    {
        bool IsFromURI { get; set; }
        /// <summary>
        /// return 'Address' if it is an authentication server else private ServerAddress
        /// </summary>
        Uri ServerAddress { get; set; }
        /// <summary>
        /// Kept apart from ServerAddress so the entry can still refer to the server it was first
        /// resolved against.
        /// </summary>
        Uri PrimaryServer { get; set; }
        string Mid { get; set; }
        string UserName { get; set; }
        string DomainName { get; set; }
        string ElbelixId { get; set; }
        bool Unattended { get; set; }
        string UnauthenticatedAccessAccount { get; set; }
        string RsaUserName { get; set; }

        /// <summary>
        /// Redeclared so every implementation must give a readable form of the connection.
        /// </summary>
        string ToString();
    }
}

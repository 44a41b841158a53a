/*
 * Holds the details of one server connection as read from or written to a marker file, and gives a
 * JSON form of them for the trace logs in ProcessIdentity.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.InterProcess
{
    public class ServerConnection : IServerConnection
    {
        public bool IsFromURI { get; set; }
        public Uri ServerAddress { get; set; }
        public Uri? PrimaryServer { get; set; }
        public string? Mid { get; set; }
        public string? UserName { get; set; }
        public string? DomainName { get; set; }
        public string? ElbelixId { get; set; }
        public bool Unattended { get; set; }
        public string? UnauthenticatedAccessAccount { get; set; }
        public string? RsaUserName { get; set; }

        public override string ToString()
        {
            // Web defaults give camelCase property names; null properties are left out and the
            // output is indented.
            var jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web)
            {
                WriteIndented = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };
            return JsonSerializer.Serialize(this, jsonOptions);
        }
    }
}

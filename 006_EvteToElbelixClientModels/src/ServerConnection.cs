/*
 * Mutable record of how the client reaches a server and who it signs in as: several addresses,
 * identity strings and flags, all settable. Its only behaviour is rendering itself as JSON text.
 */
namespace EvteTo.Elbelix.Client.Models
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using EvteTo.Elbelix.Client.Contracts;

    public class ServerConnection : IServerConnection
    {
        public bool IsFromURI { get; set; }

        public Uri ServerAddress { get; set; }

        public Uri PrimaryServer { get; set; }

        public Uri EffectiveAddress { get; set; }

        public string Mid { get; set; }

        public string UserName { get; set; }

        public string DomainName { get; set; }

        public string ElbelixId { get; set; }

        public bool Unattended { get; set; }

        public string UnauthenticatedAccessAccount { get; set; }

        public string RsaUserName { get; set; }

        /// <summary>
        /// Web defaults give camelCase property names; the output is indented and skips any
        /// property whose value is null, so unset addresses and names are left out.
        /// </summary>
        public override string ToString()
        {
            var jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web)
            {
                WriteIndented = true,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };

            return JsonSerializer.Serialize(this, jsonOptions);
        }
    }
}

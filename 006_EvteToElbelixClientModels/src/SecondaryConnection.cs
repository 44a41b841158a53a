namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// The connection held back by a certificate error; Proceed goes on with it once the user
    /// accepts the certificate.
    /// </summary>
    public class SecondaryConnection : ISecondaryConnection
    {
        private readonly ElbelixConnection connection;

        public SecondaryConnection(ElbelixConnection connection)
        {
            this.connection = connection;
        }

        public bool Proceed() => connection?.Proceed() ?? false;
    }
}

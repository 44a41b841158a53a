using System;
using Prism.Events;
using EvteTo.Elbelix.Client.Contracts;
using System.Security.Cryptography.X509Certificates;

namespace EvteTo.Elbelix.Client.Events
{
    /// <summary>
    /// The event to indicate that there is certificate error.
    /// </summary>
    public class ServerCertificateErrorEvent: PubSubEvent<ServerCertificateErrorEventArgs>
    {
    }


    /// <summary>
    /// The event argument object of the ServerCertificateErrorEvent
    /// </summary>
    public class ServerCertificateErrorEventArgs
    {
        /// <summary>
        /// The server and the URL whose certificate failed.
        /// </summary>
        public IServer Server { get; set; }
        public String Url { get; set; }

        /// <summary>
        /// The certificate error code goes together with the error text below.
        /// </summary>
        public PeerCertificateErrorCode PeerCertificateErrorCode { get; set; }

        public String Error { get; set; }

        /// <summary>
        /// The peer certificates for the failed connection.
        /// </summary>
        public X509Certificate2Collection Certificates { get; set; }

        /// <summary>
        /// Set when the certificate error came from a secondary connection.
        /// </summary>
        public ISecondaryConnection SecondaryConnection { get; set; }
    }
}

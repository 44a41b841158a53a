namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// None is the only value meaning no certificate problem.
    /// </summary>
    public enum PeerCertificateErrorCode
    {
        None,
        WarnButProceed,               // Certificate is not valid, but we are set to allow the user to
                                      // ignore this and proceed. The user will be warned of the
                                      // certificate problem.
        ServerCertMismatch,           // Client is unable to match Elbelix server identity to the presented
                                      // certificate.
        ServerCertError,              // The Elbelix server presented an invalid or untrusted certificate.
        /// <summary>
        /// Tunnel values concern the Secure Gateway certificate, the values above concern the
        /// Elbelix server.
        /// </summary>
        TunnelCertMismatch,           // Client is unable to match the Secure Gateway identity to the
                                      // presented certificate.
        TunnelThumbPrintIsEmpty,      // It's specified in ADM to use thumbprint check to verify the secure
                                      // gateway certificate. But the thumbprint string is an empty string, which
                                      // shouldn't be valid.
        EmptyTunnelThumbPrintConfirm, // After warning the thumbprint check failure on secure gateway certificate
                                      // because the thumbprint string is empty, user made a confirmation to
                                      // connect the server.
        AccessToThumbprintStoreFailed, // The store of accepted thumbprints could not be read or written.
    }
}

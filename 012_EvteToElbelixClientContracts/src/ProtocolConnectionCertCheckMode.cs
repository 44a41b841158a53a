using System.ComponentModel.DataAnnotations;

namespace EvteTo.Elbelix.Client.Contracts
{
    /// <summary>
    /// How the protocol connection certificate is checked against thumbprint and PKI.
    /// </summary>
    public enum ProtocolConnectionCertCheckMode
    {
        [Display(Name = "ProtocolConnectionCertCheckMode.Thumbprint")]
        Thumbprint,                 // Not supported on Windows-based clients

        /// <summary>
        /// DefaultVerificationMode. Thumbprint/PKI verification is considered a success
        /// if either of them succeeds - non-deterministic
        /// </summary>
        [Display(Name = "ProtocolConnectionCertCheckMode.Thumbprint_or_PKI")]
        Thumbprint_or_PKI,          // The first one passed (thumbprint or PKI) is used - deterministic (Windows only)

        /// <summary>
        /// Both thumbprint and PKI must pass.
        /// </summary>
        [Display(Name = "ProtocolConnectionCertCheckMode.Thumbprint_and_PKI")]
        Thumbprint_and_PKI,

        /// <summary>
        /// Only PKI is checked; the thumbprint is ignored.
        /// </summary>
        [Display(Name = "ProtocolConnectionCertCheckMode.PKI")]
        PKI
    }
}

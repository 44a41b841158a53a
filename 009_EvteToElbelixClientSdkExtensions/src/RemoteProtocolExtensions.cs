/*
 * Converts remote display protocols between the SDK enum and the contract RemoteProtocol in both
 * directions.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class RemoteProtocolExtensions
    {
        public static RemoteProtocol ToRemoteProtocol(this ElbelixProtocol protocol)
        {
            // Blast, PCoIP and RDP map by name; anything else becomes Unknown.
            return protocol switch
            {
                ElbelixProtocol.Blast => RemoteProtocol.Blast,
                ElbelixProtocol.PCoIP => RemoteProtocol.PCoIP,
                ElbelixProtocol.RDP => RemoteProtocol.RDP,
                _ => RemoteProtocol.Unknown
            };
        }

        public static ElbelixProtocol ToElbelixProtocol(this RemoteProtocol protocol)
        {
            // The SDK side has no Unknown, so contract Unknown and other unmatched values are sent
            // as Blast.
            return protocol switch
            {
                RemoteProtocol.Blast => ElbelixProtocol.Blast,
                RemoteProtocol.PCoIP => ElbelixProtocol.PCoIP,
                RemoteProtocol.RDP => ElbelixProtocol.RDP,
                _ => ElbelixProtocol.Blast
            };
        }
    }
}

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class RemoteProtocolExtensions
    {
        public static RemoteProtocol ToRemoteProtocol(this ElbelixProtocol protocol)
        {
            return protocol switch
            {
                ElbelixProtocol.Blast => RemoteProtocol.Blast,
                ElbelixProtocol.Pcoip => RemoteProtocol.PCoIP,
                ElbelixProtocol.Rdp => RemoteProtocol.Microsoft_RDP,
                _ => RemoteProtocol.Unknown
            };
        }

        public static ElbelixProtocol ToElbelixProtocol(this RemoteProtocol protocol)
        {
            return protocol switch
            {
                RemoteProtocol.Blast => ElbelixProtocol.Blast,
                RemoteProtocol.PCoIP => ElbelixProtocol.Pcoip,
                RemoteProtocol.Microsoft_RDP => ElbelixProtocol.Rdp,
                _ => ElbelixProtocol.Blast
            };
        }
    }
}

/*
 * Declares one method that passes a sharing response to permit WebRTC sharing.
 */
using EvteTo.Elbelix.Client.Models.Contracts;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IWebrtcSharingService
    {
        void PermitWebrtcSharing(WebrtcSharingResponse response);
    }
}

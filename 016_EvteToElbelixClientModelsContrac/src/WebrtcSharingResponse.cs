/*
 * Holds one WebRTC sharing request and its answer. The constructor copies the request token into a
 * new result. Callers then set WebrtcSharingPermission and call SetWebrtcSharingPerm, which passes
 * the result to the session.
 */
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Contracts
{
    public class WebrtcSharingResponse
    {
        private readonly ElbelixWebrtcSharingRequest request;
        private readonly ElbelixWebrtcSharingResult result;
        private readonly IElbelixSession? session;

        public ElbelixWebrtcSharingPerm WebrtcSharingPermission 
        {
            get { return result.permission; }
            set { result.permission = value; }
        }

        public bool Silent { get { return request.silent; } }
        public bool RequireReconnect { get { return request.requireReconnect; } }

        public void SetWebrtcSharingPerm()
        {
            // When the session is null, nothing is sent and the chosen permission goes nowhere.
            session?.SetWebrtcSharingPerm(result);
        }

        public WebrtcSharingResponse(IElbelixSession? session, ElbelixWebrtcSharingRequest request) 
        {
            this.session = session;
            this.request = request;
            result = new ElbelixWebrtcSharingResult();
            result.token = request.token;
        }
    }
}

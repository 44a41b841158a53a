/*
 * Payloads of IElbelixSession events and the reply the session sends back for a screen-sharing
 * request.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>The remote side asks whether the screen may be shared (WebrtcSharingPermRequested).</summary>
    public class ElbelixWebrtcSharingRequest
    {
        public string token;
        public bool silent;
        public bool requireReconnect;
    }

    /// <summary>The answer to an ElbelixWebrtcSharingRequest, matched to it by token.</summary>
    public class ElbelixWebrtcSharingResult
    {
        public ElbelixWebrtcSharingPerm permission;
        public string token;
    }

    /// <summary>The remote side asks to show or hide the application sign-in window (ShowAppSignInWindow).</summary>
    public class ElbelixAppSignInWindowRequest
    {
        public bool isShow;
        public int width;
        public int height;
    }
}

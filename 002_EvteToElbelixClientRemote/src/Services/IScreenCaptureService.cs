/*
 * Declares methods to send a screen capture and to cancel one.
 */
namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IScreenCaptureService
    {
        void SendScreenCapture();
        void CancelScreenCapture();
    }
}

/*
 * Launches a Uri; unescape defaults to true when omitted.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IUriLauncherService
    {
        void Launch(System.Uri uri, bool unescape = true);
    }
}

/*
 * Declares one method that sets a flag for geolocation redirection.
 */
namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IGeolocationSharingService
    {
        void UpdateGeolocationRedirection(bool allowed);
    }
}

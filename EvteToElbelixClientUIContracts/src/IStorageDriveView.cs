/*
 * An empty contract for a storage drive view; it declares no members.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IStorageDriveView
    {
    }
}

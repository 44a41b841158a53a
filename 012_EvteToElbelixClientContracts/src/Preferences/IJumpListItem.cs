/*
 * A jump list entry: display name, arguments and icon path.
 */
namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IJumpListItem
    {
        string Name { get; }
        string Arguments { get; }
        string IconPath { get; }
    }
}

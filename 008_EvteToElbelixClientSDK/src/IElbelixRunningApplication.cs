/*
 * Exposes a running application's name and icon as read-only strings.
 */
namespace EvteTo.Elbelix.Client.SDK
{
    public interface IElbelixRunningApplication
    {
        string Name { get; }
        string Icon { get; }
    }
}

/*
 * A session view that is told when it becomes active or inactive.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface ISessionView
    {
        void OnActivated();

        void OnDeactivated();
    }
}

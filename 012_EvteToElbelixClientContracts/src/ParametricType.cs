/*
 * Four kinds with implicit values: User 0, CLI 1, URI 2, API 3.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public enum ParametricType
    {
        User,
        CLI,
        URI,
        API
    }
}

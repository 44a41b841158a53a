/*
 * Sets up the application's jump list asynchronously.
 */
using System.Threading.Tasks;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IJumpListService
    {
        Task SetUpAsync();
    }
}

/*
 * Wraps Prism region navigation: check a region's active view, mark a region ready for a target,
 * or navigate it.
 */
using Prism.Regions;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IRegionService
    {
        bool IsActiveView(string regionName, string viewName);

        void SetReady(string regionName, string target, NavigationParameters parameters = null);

        /// <summary>
        /// Takes the target before the region name, the reverse of SetReady.
        /// </summary>
        void NavigateTo(string target, string regionName, NavigationParameters parameters = null);
    }
}

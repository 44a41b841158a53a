using Microsoft.Extensions.Logging;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// A region service providing application's region management.
/// </summary>
internal class RegionService : IRegionService
{
    private readonly IRegionManager regionManager;
    private readonly ILogger logger;
    /// <summary>
    /// Holds at most one postponed navigation per region, as target view and parameters; a later
    /// request for the same region replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, KeyValuePair<string, NavigationParameters?>> pendingNavigations = new();

    public RegionService(IApplication app, IRegionManager regionManager)
    {
        logger = app.GetLogger<RegionService>();
        this.regionManager = regionManager;
    }

    private void SetPending(string regionName, string target, NavigationParameters? parameters)
    {
        logger.For().Info("{Region} is not ready, navigating to {View} is postponed", regionName, target);
        pendingNavigations[regionName] = new KeyValuePair<string, NavigationParameters?>(target, parameters);
    }

    /// <summary>
    /// Checks whether <paramref name="viewName"/> is the active view of the region.
    /// </summary>
    /// <param name="regionName">The name of the region.</param>
    /// <param name="viewName">The name of the view.</param>
    /// <returns>Whether <paramref name="viewName"/> is the active view of the region.</returns>
    public bool IsActiveView(string regionName, string viewName)
    {
        // A region that is not registered yet is reported as not active rather than throwing on
        // the indexer.
        var exist = regionManager?.Regions?.ContainsRegionWithName(regionName);
        if (exist != true)
        {
            return false;
        }

        var activeView = regionManager!.Regions[regionName]?.ActiveViews?.FirstOrDefault();
        // Compares the runtime type name, so viewName must be the view's class name, as registered
        // for navigation.
        return activeView?.GetType().Name == viewName;
    }

    /// <summary>
    /// Marks <paramref name="regionName"/> of the region ready and navigates to the <paramref name="target"/>.
    /// </summary>
    /// <param name="regionName">The name of the region.</param>
    /// <param name="target">The view to be navigated.</param>
    /// <param name="parameters">The navigation parameters.</param>
    public void SetReady(string regionName, string target, NavigationParameters? parameters = null)
    {
        // A postponed request takes precedence over the target passed here, so the latest
        // navigation asked for before the region existed is the one shown.
        if (pendingNavigations.ContainsKey(regionName))
        {
            var pending = pendingNavigations[regionName];
            pendingNavigations.Remove(regionName);
            logger.For().Info("{Region} is ready and navigating to {View}", regionName, target);
            // If the region is still missing at this point, NavigateTo stores the request as
            // pending again instead of losing it.
            NavigateTo(pending.Key, regionName, pending.Value);
        }
        else
        {
            NavigateTo(target, regionName, parameters);
        }
    }

    /// <summary>
    /// Navigates to the <paramref name="target"/> view in the specified region.
    /// </summary>
    /// <param name="target">The view to be navigated.</param>
    /// <param name="regionName">The name of the region.</param>
    /// <param name="parameters">The navigation parameters.</param>
    public void NavigateTo(string target, string regionName, NavigationParameters? parameters = null)
    {
        logger.For().Info("{Region} is navigating to {View}", regionName, target);
        var exist = regionManager?.Regions?.ContainsRegionWithName(regionName);
        // Navigating into a missing region is deferred until SetReady is called for it.
        if (exist == true)
        {
            regionManager!.RequestNavigate(regionName, target, parameters);
        }
        else
        {
            SetPending(regionName, target, parameters);
        }
    }
}

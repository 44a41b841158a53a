/*
 * Backs the logging out screen: it holds no state, always accepts navigation, and its handlers do
 * nothing.
 */
using Prism.Mvvm;
using Prism.Regions;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

internal class LoggingOutViewModel : BindableBase, INavigationAware
{
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
    }
}

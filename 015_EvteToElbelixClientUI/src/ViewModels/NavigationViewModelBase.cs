using System.Reflection;
using Prism;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Controls.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

/// <summary>
/// A base ViewModel that can be bound to a navigation event  and implements <see cref="INavigationAware"/>, and <see cref="BindableBase"/>.
/// </summary>
public class NavigationViewModelBase : BindableBase, INavigationAware, IActiveAware
{
    private bool isActive;
    private IEnumerable<PropertyInfo> NavigatedToProperties { get; set; }

    /// <summary>
    ///  Raises <see cref="PropertyChanged"/> on all properties that have a <see cref="NavigatedToSupportedAttribute"/>.
    /// </summary>
    protected void RaisePropertiesChangedOnNavigatedTo()
    {
        // The reflected property list is cached on first use, since the type's properties do not
        // change.
        NavigatedToProperties ??= GetType().GetProperties<NavigatedToSupportedAttribute>(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);

        foreach (var item in NavigatedToProperties)
        {
            RaisePropertyChanged(item.Name);
        }
    }

    /// <inheritdoc/>
    public event EventHandler IsActiveChanged;

    /// <inheritdoc/>
    public bool IsActive
    {
        get => isActive;
        // IsActiveChanged is raised only on an actual change, so setting the same value twice
        // raises it once.
        set
        {
            if (isActive != value)
            {
                isActive = value;
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <inheritdoc/>
    public virtual bool IsNavigationTarget(NavigationContext navigationContext) => true;

    /// <inheritdoc/>
    public virtual void OnNavigatedTo(NavigationContext navigationContext)
    {
    }

    /// <inheritdoc/>
    public virtual void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }
}

using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

/// <summary>
/// One entry in the remote display scaling list, in percent; zero stands for automatic scaling.
/// </summary>
public class DpiScalingViewModel : BindableBase, IDpiScalingView
{
    private readonly IStringLocalizer localizer;

    public int Scaling { get; }

    public DpiScalingViewModel(int scaling, IStringLocalizer localizer)
    {
        Scaling = scaling;
        this.localizer = localizer;
    }

    public override string ToString()
    {
        return Scaling == 0
            ? localizer["Scaling.Automatic"]
            : string.Format(localizer["Scaling.Format"], Scaling);
    }
}

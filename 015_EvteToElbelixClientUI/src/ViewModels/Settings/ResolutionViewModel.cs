using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

/// <summary>
/// One entry in the remote resolution list; zero by zero stands for the automatic resolution.
/// </summary>
public class ResolutionViewModel : BindableBase, IResolutionView
{
    private readonly IStringLocalizer localizer;

    public int Width { get; }

    public int Height { get; }

    public ResolutionViewModel(int width, int height, IStringLocalizer localizer)
    {
        Width = width;
        Height = height;
        this.localizer = localizer;
    }

    public override string ToString()
    {
        // The localized format receives width then height, as the custom desktop layouts do.
        return Width == 0 && Height == 0
            ? localizer["Resolution.Automatic"]
            : string.Format(localizer["Resolution.Format"], Width, Height);
    }
}

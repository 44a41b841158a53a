/*
 * Pairs a RemoteProtocol value with a localizer so that ToString returns the protocol's localized
 * display name.
 */
using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class RemoteProtocolViewModel : BindableBase, IRemoteProtocolView
{
    private readonly IStringLocalizer localizer;

    public RemoteProtocol Protocol { get; }

    public RemoteProtocolViewModel(RemoteProtocol? protocol, IStringLocalizer localizer)
    {
        // A null protocol becomes the type's default value.
        this.Protocol = protocol ?? default;
        this.localizer = localizer;
    }

    public override string ToString()
    {
        return localizer.GetDisplayName(Protocol);
    }
}

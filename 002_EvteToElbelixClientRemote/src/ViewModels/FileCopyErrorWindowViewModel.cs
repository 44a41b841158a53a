/*
 * View model for the window shown when a file copy fails. It picks a localized message from the
 * copy type given at construction. It closes its window through a window service that is resolved
 * from the container on each access.
 */
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Models.Contracts;

namespace EvteTo.Elbelix.Client.Remote.ViewModels;
public class FileCopyErrorWindowViewModel : BindableBase, IServiceClient
{
    private DelegateCommand closeCommand;
    private readonly FileCopyType type;
    private readonly IStringLocalizer localizer;

    public IServiceContainer Container { get; private init; }
    public IWindowService FileCopyErrorWindow => this.Container.Resolve<IWindowService>();

    /// <summary>
    /// Any type other than Clipboard is reported with the drag-and-drop message.
    /// </summary>
    public string Error => type == FileCopyType.Clipboard
        ? localizer.GetString("FileCopyError.Text")
        : localizer.GetString("DragAndDropError.Text");

    /// <summary>
    /// The command is built once, on first read. If the resolved window service is null, running it
    /// does nothing.
    /// </summary>
    public DelegateCommand CloseCommand => closeCommand
        ??= new DelegateCommand(() => this.FileCopyErrorWindow?.Close());

    public FileCopyErrorWindowViewModel(IServiceContainer container, IStringLocalizer localizer, FileCopyType type)
    {
        this.Container = container;
        this.localizer = localizer;
        this.type = type;
    }
}

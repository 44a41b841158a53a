/*
 * View model for a file copy progress window. The caller pushes percentages through
 * UpdateProgress, which clamps them for display and closes the window once the copy reaches the
 * maximum. Cancelling passes the copy type given at construction to the file copy service and then
 * closes the window.
 */
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Mvvm;
using System;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.Models.Contracts;
using EvteTo.Elbelix.Client.Remote.Services;

namespace EvteTo.Elbelix.Client.Remote.ViewModels;
public class FileCopyProgressWindowViewModel : BindableBase, IServiceClient
{
    private readonly ILogger logger;
    private readonly IFileCopyService fileSharingService;
    private readonly FileCopyType progressType;
    private int progress = ProgressRange.Min;
    private DelegateCommand cancelCommand;

    public IServiceContainer Container { get; private init; }
    public IWindowService FileCopyProgressWindow => this.Container.Resolve<IWindowService>();

    public int Progress
    {
        get => this.progress;
        // Only UpdateProgress changes this value, and SetProperty raises the change notification.
        private set => this.SetProperty(ref this.progress, value);
    }

    public void CancelFileCopy()
    {
        this.logger.For().Debug("File copy is cancelled.");
        this.fileSharingService.CancelFileCopy(this.progressType);
        this.FileCopyProgressWindow?.Close();
    }

    public void UpdateProgress(int value)
    {
        // Only the upper bound is clamped: 130 is shown as 100 and closes the window, while 40 is
        // shown as 40. The close check uses the raw value, so any value of 100 or more closes the
        // window.
        this.Progress = Math.Min(value, ProgressRange.Max);
        if (value >= ProgressRange.Max)
        {
            this.logger.For().Debug("File copy is completed.");
            this.FileCopyProgressWindow?.Close();
        }
    }

    public DelegateCommand CancelCommand => this.cancelCommand
        ??= new DelegateCommand(() => this.CancelFileCopy());

    public FileCopyProgressWindowViewModel(IServiceContainer container, ILogger logger, FileCopyType progressType, IFileCopyService fileSharingService)
    {
        this.Container = container;
        this.logger = logger;
        this.progressType = progressType;
        this.fileSharingService = fileSharingService;
    }
}

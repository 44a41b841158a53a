/*
 * View model for a prompt that asks whether to share the home folder and removable drives. Both
 * commands lead to ShareHomeAndRemovable, which rebuilds the shared directory list from
 * preferences, saves the choice and the suppress-prompt flag, passes the new list to the drive
 * sharing service, and then closes the prompt window. HomePath and HomeIcon are read from the
 * system environment and image service each time they are accessed.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Remote.Services;

namespace EvteTo.Elbelix.Client.Remote.ViewModels;
public class DriveSharingPromptDialogViewModel : BindableBase, IServiceClient
{
    private readonly IDriveSharingService driveSharing;
    private readonly IPreference preference;
    private readonly IImageService imageService;
    private readonly ISystemEnvironment systemEnvironment;
    private bool suppressPrompt = true; // set default to true, because user has not given off previously.
    private DelegateCommand allowShareHomeAndRemovableCommand;
    private DelegateCommand denyShareHomeAndRemovableCommand;

    public IServiceContainer Container { get; private init; }
    public IWindowService PromptWindow => this.Container.Resolve<IWindowService>();

    public string HomePath => this.systemEnvironment.HomePath;

    public ImageSource HomeIcon => this.imageService.GetFolderIconImageSource(this.HomePath);

    public bool SharingPromptSuppressed
    {
        get => this.suppressPrompt;
        set => this.SetProperty(ref this.suppressPrompt, value);
    }

    public DriveSharingPromptDialogViewModel(IServiceContainer container, IPreference preference, IDriveSharingService driveSharingService, IImageService imageService, ISystemEnvironment systemEnvironment)
    {
        this.Container = container;
        this.preference = preference;
        this.driveSharing = driveSharingService;
        this.imageService = imageService;
        this.systemEnvironment = systemEnvironment;
    }

    /// <summary>
    /// Each command is created on first read and then reused, so bindings always get the same
    /// instance.
    /// </summary>
    public DelegateCommand AllowShareHomeAndRemovableCommand => this.allowShareHomeAndRemovableCommand
        ??= new DelegateCommand(() => this.ShareHomeAndRemovable(true));

    public DelegateCommand DenyShareHomeAndRemovableCommand => this.denyShareHomeAndRemovableCommand
        ??= new DelegateCommand(() => this.ShareHomeAndRemovable(false));

    private void ShareHomeAndRemovable(bool allowed)
    {
        // ToList builds a new list, so the preference is given a fresh list instead of being
        // changed in place. The Contains check stops the home path from being added twice when
        // sharing is allowed again.
        List<string> newActiveSharingDirectories = this.preference.SharingDirectories.ToList();
        if (allowed)
        {
            if (!newActiveSharingDirectories.Contains(this.HomePath))
            {
                newActiveSharingDirectories.Add(this.HomePath);
            }
        }
        else
        {
            // Remove drops only the first match and does nothing if the home path is not in the
            // list.
            newActiveSharingDirectories.Remove(this.HomePath);
        }

        this.preference.SharingDirectories = newActiveSharingDirectories;
        this.preference.SharingHomeDirectory = allowed;
        this.preference.SharingAccessRemovable = allowed;
        // The flag defaults to true, so the prompt stays suppressed unless the user clears the
        // option before choosing.
        this.preference.SharingPromptSuppressed = this.SharingPromptSuppressed;
        this.driveSharing.UpdateDriveSharing(allowed, newActiveSharingDirectories);
        this.PromptWindow?.Close();
    }
}

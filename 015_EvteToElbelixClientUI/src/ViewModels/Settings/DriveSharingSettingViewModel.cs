/*
 * Shows and edits the list of local folders shared into remote sessions, using the preference
 * store as the source of truth. The folder list is built lazily from
 * Preference.SharingDirectories, with a folder icon looked up for each path. The view model's own
 * adds and removes go through AddFolder or RemoveFolder, which change the collection and then call
 * ApplySharingItems. ApplySharingItems writes the paths back to the preference and pushes them,
 * with the removable-access flag, to every session of the current Server. The home folder is
 * routed through IsShareHomeFolder, whose setter adds or removes the home path. Each navigation
 * discards the cached list so it is reread from the preference.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class DriveSharingSettingViewModel : ServerSettingViewModelBase
{
    private readonly ILogger logger;
    private readonly IPreference preference;
    private readonly IImageService imageService;
    private readonly ISystemEnvironment systemEnvironment;
    private DelegateCommand addCommand;
    private DelegateCommand removeCommand;
    /// <summary>
    /// Stays null until FolderItems is first read, and is reset to null on each navigation.
    /// GetFolder and ApplySharingItems read this field directly rather than the property.
    /// </summary>
    private ObservableCollection<SharingItem> folderItems;
    private SharingItem selectedItem;

    public IPreference Preference => preference;

    public string HomePath => systemEnvironment.HomePath;

    public ImageSource HomeIcon => imageService.GetFolderIconImageSource(HomePath);

    /// <summary>
    /// Resource text and the home path are joined with a single space.
    /// </summary>
    public string ShareLocalFilesPath => Resources.DriveSharing_ShareLocalFiles + " " + HomePath;

    [NavigatedToSupported]
    public ObservableCollection<SharingItem> FolderItems
    {
        get
        {
            // Built once per navigation. A folder whose icon lookup fails is still listed, with a
            // null Icon.
            if (folderItems is null)
            {
                folderItems = new ObservableCollection<SharingItem>();

                var folderList = Preference.SharingDirectories.ToList();
                foreach (var folderPath in folderList)
                {
                    var icon = imageService.GetFolderIconImageSource(folderPath);
                    if (icon is null)
                    {
                        logger.For("FolderItems").Error("ImageSource of icon {FolderName} is null", folderPath);
                        // Continue showing the sharing item without icon.
                    }

                    folderItems.Add(new SharingItem
                    {
                        Icon = icon,
                        FolderPath = folderPath
                    });
                }
            }

            return folderItems;
        }
    }

    public SharingItem SelectedItem
    {
        get => selectedItem;
        set => SetProperty(ref selectedItem, value);
    }

    public DelegateCommand AddCommand => addCommand ??= new DelegateCommand(AddSharingFolder);

    private void AddSharingFolder()
    {
        using var dialog = new System.Windows.Forms.FolderBrowserDialog();
        var result = dialog.ShowDialog();
        if (result == System.Windows.Forms.DialogResult.OK)
        {
            // Choosing the home folder sets the home-sharing preference, and that setter adds the
            // folder itself. The comparison is exact and case-sensitive, so a differently cased
            // home path is added as an ordinary folder.
            if (dialog.SelectedPath == HomePath)
            {
                IsShareHomeFolder = true;
                return;
            }

            AddFolder(dialog.SelectedPath);
        }
    }

    private void AddFolder(string folderPath)
    {
        // An existing path is ignored, so the list and the sessions are left unchanged. This also
        // covers IsShareHomeFolder being set to true when home is already listed.
        if (GetFolder(folderPath) != null)
        {
            return;
        }

        var icon = imageService.GetFolderIconImageSource(folderPath);
        if (icon is null)
        {
            logger.For("AddFolder").Error("ImageSource of icon {FolderName} is null", folderPath);
            // Continue adding the sharing item without icon.
        }

        FolderItems.Add(new SharingItem
        {
            Icon = icon,
            FolderPath = folderPath
        });

        // Runs after the collection changes, so the preference and the sessions see the new list.
        ApplySharingItems();
    }

    /// <summary>
    /// There is no CanExecute check, so a null SelectedItem reaches RemoveSharingItem, which
    /// ignores it.
    /// </summary>
    public DelegateCommand RemoveCommand => removeCommand ??= new DelegateCommand(
        () =>
        {
            RemoveSharingItem(SelectedItem);
        });

    private void RemoveSharingItem(SharingItem item)
    {
        if (item is null)
        {
            return;
        }

        // The home item is cleared through IsShareHomeFolder = false. That setter records the flag
        // and then calls RemoveFolder(HomePath).
        if (item.FolderPath == HomePath)
        {
            IsShareHomeFolder = false;
            return;
        }

        RemoveFolder(item.FolderPath);
    }

    private void RemoveFolder(string folderPath)
    {
        var folderItem = GetFolder(folderPath);
        if (folderItem is null)
        {
            return;
        }

        FolderItems.Remove(folderItem);
        ApplySharingItems();
    }

    private void ApplySharingItems()
    {
        // The preference receives a LINQ projection of the current paths. The loop below reads
        // that value back through the preference.
        Preference.SharingDirectories = folderItems.Select(item => item.FolderPath);

        // Server is assigned by the base OnNavigatedTo, so this needs a prior navigation. Each
        // session gets the removable flag plus a list copy of the directories.
        foreach (var session in Server.Sessions)
        {
            session.ApplyFolderRedirectionSetting(Preference.SharingAccessRemovable, preference.SharingDirectories.ToList());
        }
    }

    public string Title { get; } = Resources.StorageDriveSetting_GlobalSharing;

    public DriveSharingSettingViewModel(IPreference preference, ILogger logger, IImageService imageService, ISystemEnvironment systemEnvironment)
    {
        this.preference = preference;
        this.logger = logger;
        this.imageService = imageService;
        this.systemEnvironment = systemEnvironment;
    }

    [NavigatedToSupported]
    public bool IsShareHomeFolder
    {
        get => Preference.SharingHomeDirectory;
        set
        {
            // The flag is saved and announced before the list changes, so it is stored even when
            // AddFolder or RemoveFolder finds nothing to do.
            Preference.SharingHomeDirectory = value;
            RaisePropertyChanged();

            if (value)
            {
                AddFolder(HomePath);
            }
            else
            {
                RemoveFolder(HomePath);
            }
        }
    }

    /// <summary>
    /// Returns null when the list has not been built yet or no path matches exactly.
    /// </summary>
    private SharingItem GetFolder(string path) => folderItems?.FirstOrDefault(item => item.FolderPath == path);

    [NavigatedToSupported]
    public bool IsSharingAccessRemovable
    {
        get => Preference.SharingAccessRemovable;
        set
        {
            Preference.SharingAccessRemovable = value;
            RaisePropertyChanged();

            // Toggling removable access re-sends the whole folder list to every session, even
            // though the folders themselves are unchanged.
            ApplySharingItems();
        }
    }

    [NavigatedToSupported]
    public bool SharingPromptSuppressed
    {
        get => Preference.SharingPromptSuppressed;
        set
        {
            // Only stored in the preference; it is not pushed to sessions.
            Preference.SharingPromptSuppressed = value;
            RaisePropertyChanged();
        }
    }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);
        // The old SharingItem instances are discarded on rebuild, so the selection is restored by
        // path. If the path is gone, or nothing was selected, SelectedItem becomes null.
        string path = SelectedItem?.FolderPath;
        folderItems = null; // get a new list when re-navigate
        // Reading FolderItems rebuilds the list first, so GetFolder finds the matching new item.
        _ = FolderItems;
        SelectedItem = GetFolder(path);
        RaisePropertiesChangedOnNavigatedTo();
    }
}

/// <summary>
/// A plain holder with no change notification, so editing Icon or FolderPath after the item is
/// added does not refresh bound views.
/// </summary>
public class SharingItem
{
    public ImageSource Icon { get; set; }

    public string FolderPath { get; set; }
}

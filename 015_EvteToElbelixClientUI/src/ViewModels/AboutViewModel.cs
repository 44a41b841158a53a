using EvteTo.Elbelix.Client.Controls.Extensions;
using GongSolutions.Wpf.DragDrop;
using EvteTo.Elbelix.Client.UI.Properties;
using System.IO;
using System.Windows.Media;
using Microsoft.Win32;

namespace EvteTo.Elbelix.Client.UI.ViewModels;

public class AboutViewModel : SettingsViewModelBase, INavigationAware, IDialogAware
{
    private readonly IApplication app;
    private readonly IApplicationResources applicationResources;
    private readonly IApplicationCommands applicationCommands;
    private readonly IClientService clientService;
    private readonly ILogger logger;
    private readonly ILauncherService launcherService;
    private readonly IFileService fileService;
    private readonly IRegistryService regService;
    private readonly ISystemEnvironment systemEnvironment;
    private DelegateCommand goBackCommand;
    private DelegateCommand collectSupportDataCommand;
    private IRegionNavigationJournal journal;
    private string hostName;
    private string hostOSVersion;
    private string copyrightPart1;
    private string supportText;
    private bool dialogMode;

    public event Action<IDialogResult> RequestClose;

    public bool DialogMode
    {
        get => dialogMode;
        set => SetProperty(ref dialogMode, value);
    }

    /// <summary>
    /// Builds the settings list from exactly one About item, whose icon geometry is looked up by
    /// resource key; navigation and dialog opening both select this item.
    /// </summary>
    protected override ObservableCollection<SettingItem> CreateSettingItems()
    {
        return new ObservableCollection<SettingItem>
        {
            new SettingItem(SettingType.About)
            {
                Title = Resources.AboutEvteToElbelixClient_Text,
                Image = applicationResources.Lookup<Geometry>("InfoIcon/2px")
            }
        };
    }

    public string MarketVersion => clientService.MarketVersion;
    public string ProductBuild => clientService.ProductBuild;
    public string LogFile => app.LogFile;
    /// <summary>
    /// Cached after the first non-null read; a null from the environment is fetched again on the
    /// next access.
    /// </summary>
    public string HostName => hostName ?? (hostName = systemEnvironment.HostName);

    public string HostOSVersion
    {
        get
        {
            // Computed once and cached. Example: an OS version of 10.0.19045.0 with a UBR value of
            // 3803 gives the caption followed by 10.0.19045.3803.
            if (string.IsNullOrEmpty(hostOSVersion)) {
                var version = systemEnvironment.OSVersion;
                // The registry is read only when the reported revision is 0; if the read fails,
                // the version keeps revision 0.
                if (version.Revision == 0) {
                    // Update version i.e revision number.
                    if (regService.GetKeyValue(RegistryHive.LocalMachine, @"Software\Microsoft\Windows NT\CurrentVersion", RegistryView.Default, "UBR", out int revision)) {
                        version = new Version(version.Major, version.Minor, version.Build, revision);
                    }
                }
                // A null caption still leaves the leading space before the version.
                hostOSVersion = $"{systemEnvironment.OSCaption ?? ""} {version}";
            }
            return hostOSVersion;
        }
    }

    public string SupportText => supportText;
    public bool IsSupportInfomationVisible => !string.IsNullOrEmpty(SupportText);
    public string CopyrightPart1 => copyrightPart1 ?? (copyrightPart1 = string.Format(Resources.CopyrightPart1_Format_Text, clientService.CopyrightYears));
    public string PatentUri => "https://www.vendor.example/go/patents";

    public DelegateCommand GoBackCommand => goBackCommand ??
                                            (goBackCommand = new DelegateCommand(() =>
                                            {
                                                // Depends on the journal captured in OnNavigatedTo.
                                                journal.GoBack();
                                            }));

    public DelegateCommand CollectSupportDataCommand => collectSupportDataCommand ??
                                                        (collectSupportDataCommand = new DelegateCommand(() =>
                                                        {
                                                            // The script is resolved under the DCT folder of the
                                                            // application base directory; if it is missing, an
                                                            // error is logged and nothing is launched.
                                                            var path = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "DCT", "support.bat");
                                                            if (fileService.FileExists(path)) {
                                                                launcherService.Launch(path);
                                                            }
                                                            else {
                                                                logger?.LogError($"File does not exist: {path}");
                                                            }
                                                        }));

    public IApplicationCommands ApplicationCommands => applicationCommands;
    public string Title => Resources.ApplicationName;
    public override string RegionName { get; }

    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
        return true;
    }

    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
    }

    public void OnNavigatedTo(NavigationContext navigationContext)
    {
        // ??= keeps the journal from the first navigation, so later navigations do not replace it.
        journal ??= navigationContext.NavigationService.Journal;
        SelectedItem = SettingItems.First();
    }

    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
        DialogMode = false;
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        // Selecting the item again means the dialog always opens on the About entry.
        DialogMode = true;
        SelectedItem = SettingItems.First();
    }

    public AboutViewModel(IApplication app, IClientService clientService, IApplicationResources applicationResources, ISupportInformation supportInformation,
        IApplicationCommands applicationCommands, IRegionManager regionManager, IFileService fileService, ILauncherService launcherService, IRegistryService regService, ISystemEnvironment systemEnvironment) : base(regionManager, app.GetLogger<AboutViewModel>())
    {
        this.app = app;
        // A separate logger is fetched for this class alongside the one given to the base
        // constructor.
        logger = app.GetLogger<AboutViewModel>();
        this.clientService = clientService;
        // Read once at construction, so IsSupportInfomationVisible stays fixed for the life of the
        // instance.
        supportText = supportInformation.SupportText;
        this.applicationCommands = applicationCommands;
        this.applicationResources = applicationResources;
        this.fileService = fileService;
        this.launcherService = launcherService;
        this.regService = regService;
        this.systemEnvironment = systemEnvironment;
    }
}

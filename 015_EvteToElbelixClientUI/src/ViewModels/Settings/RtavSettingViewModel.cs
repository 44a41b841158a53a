/*
 * Settings page for real-time audio and video devices (webcam, microphone, audio output) and the
 * Bluetooth toolbar option. Each navigation rebuilds the three device lists from rtavService and
 * audioOutService, adding synthetic entries such as All, Default or a not-installed placeholder.
 * It then re-resolves the preferred device so the selection is an instance from the new list. The
 * selection setters write choices back to the services only when real devices exist, so
 * placeholder selections are not saved. The Bluetooth option defers to group policy whenever the
 * policy sets it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using EvteTo.Elbelix.Client.Models;
using EvteTo.Elbelix.Client.UI.Properties;

using AudioOutDeviceSelectOption = EvteTo.Elbelix.Client.Contracts.AudioOutDeviceSelectOption;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings;

public class RtavSettingViewModel : ServerSettingViewModelBase
{
    /// <summary>
    /// Id of the synthetic webcam entry; selecting it clears rtavService.PreferredWebcam instead of
    /// storing a device.
    /// </summary>
    private const string DeviceIdAll = "All";
    private const string MicrophoneStr = "microphone";

    private readonly IPreference preference;
    private readonly IGroupPolicies groupPolicies;
    private readonly IApplicationResources applicationResources;
    private readonly IStringLocalizer localizer;
    private readonly IRtavService rtavService;
    private readonly IAudioOutService audioOutService;

    private IList<IRtavDeviceInfo> webcamList;
    private IRtavDeviceInfo preferredWebcam;

    private IList<IRtavDeviceInfo> microphoneList;
    private IRtavDeviceInfo preferredMicrophone;

    private IList<IAudioOutDeviceInfo> audioOutDeviceList;
    private IAudioOutDeviceInfo preferredAudioOutDevice;
    /// <summary>
    /// Set by PreferredAudioOutDevice when the newly chosen output device differs from the previous
    /// one.
    /// </summary>
    private bool preferredDeviceChanged;

    public IPreference Preference => preference;

    public IGroupPolicies GroupPolicies => groupPolicies;

    private void UpdateWebcams()
    {
        // With devices present, the list is the synthetic All entry followed by the service's
        // devices; two cameras give [All, cam1, cam2]. With none, it holds only
        // NoInstalledWebcamDevice.
        webcamList = new List<IRtavDeviceInfo>();
        if (rtavService.WebcamList?.Count > 0)
        {
            webcamList.Add(new RtavDeviceInfo(DeviceIdAll, localizer["AudioOutDeviceAll.Text"]));
            foreach (var device in rtavService.WebcamList)
            {
                webcamList.Add(device);
            }
        }

        // WebcamAvailable inspects the list just built, so it must come after the fill. With no
        // cameras, the placeholder becomes both the only entry and the selection.
        if (!WebcamAvailable)
        {
            preferredWebcam = rtavService.NoInstalledWebcamDevice;
            webcamList.Add(rtavService.NoInstalledWebcamDevice);
        }
        else if (preferredWebcam is null || WebcamList?.Contains(preferredWebcam) != true)
        {
            // reinitialized the PreferredWebcam when 1) its value is null, it happens when first load the rtavSetting;
            // 2) it is not contained in the webcamList anymore that we got from the service, it happens when users enabled another new webcam device
            InitPreferredWebcam();
        }
    }

    private void InitPreferredWebcam()
    {
        if (!WebcamAvailable)
        {
            return;
        }

        // Init the PreferredWebcam from preference, to keep preference and PreferredWebcam are ALWAYS consistent.
        if (rtavService.PreferredWebcam is not null)
        {
            // Matches the service's saved webcam by Id against the freshly built entries, so the
            // selection is an instance from the current list.
            foreach (var item in webcamList)
            {
                if (item.Id == rtavService.PreferredWebcam.Id)
                {
                    preferredWebcam = item;
                    return;
                }
            }
        }

        // Falls back to index 0, which is the All entry whenever cameras exist.
        preferredWebcam = webcamList[0];
    }

    private void UpdateMicrophones()
    {
        // With devices present, the layout is [All, Default, device1, ...]. Otherwise it holds
        // only the not-installed placeholder.
        microphoneList = new List<IRtavDeviceInfo>();
        if (rtavService.MicrophoneList?.Count > 0)
        {
            microphoneList.Add(rtavService.AllMicrophoneDevice);

            microphoneList.Add(rtavService.DefaultMicrophoneDevice);
            foreach (var device in rtavService.MicrophoneList)
            {
                microphoneList.Add(device);
            }
        }

        if (!MicrophoneAvailable)
        {
            preferredMicrophone = rtavService.NoInstalledMicrophoneDevice;
            microphoneList.Add(rtavService.NoInstalledMicrophoneDevice);
        }
        else if (preferredMicrophone is null || microphoneList?.Contains(preferredMicrophone) != true)
        {
            // reinitialized the PreferredMicrophone when 1) its value is null, it happens when first load the rtavSetting;
            // 2) it is not contained in the microphoneList anymore that we got from the client and it is not specific microphone device, it happens when users enabled another new microphone device
            InitPreferredMicrophone();
        }
    }

    private void InitPreferredMicrophone()
    {
        if (!MicrophoneAvailable)
        {
            return;
        }

        var targetMicrophone = rtavService.PreferredMicrophone;
        if (targetMicrophone is null)
        {
            // Why not init it as rtavService.DefaultMicrophoneDevice?
            // The default rtav service will be created after the pool session connected successfully, so we may get a null value when we initialize rtavSetting view.
            preferredMicrophone = microphoneList[0];
            return;
        }

        // Init the PreferredMicrophone from preference, to keep preference and PreferredMicrophone are ALWAYS consistent.
        preferredMicrophone = microphoneList.FirstOrDefault(d => d.Id is not null && d.Id == targetMicrophone.Id);
        if (preferredMicrophone is null)
        {
            preferredMicrophone = microphoneList.FirstOrDefault(d => d.Id == targetMicrophone.Id
                                        && d.MicrophoneOption == targetMicrophone.MicrophoneOption);
            if (preferredMicrophone is null)
            {
                // If neither pass matches, it falls back to index 0, the All entry.
                preferredMicrophone = microphoneList[0];
            }
        }
    }

    private void UpdateAudioOutDevices()
    {
        // Default and All always occupy indexes 0 and 1, which the index lookups below and
        // AudioOutDeviceAvailable depend on.
        audioOutDeviceList = new List<IAudioOutDeviceInfo>();
        audioOutDeviceList.Add(audioOutService.DefaultDevice);
        audioOutDeviceList.Add(audioOutService.AllDevice);

        var deviceList = audioOutService.DeviceList;
        if (deviceList is not null && deviceList.Count > 0)
        {
            foreach (var device in deviceList)
            {
                audioOutDeviceList.Add(device);
            }
        }

        if (PreferredAudioOutDevice is null || audioOutDeviceList?.Contains(PreferredAudioOutDevice) != true)
        {
            // reinitialized the PreferredAudioOutDevice when 1) its value is null, it happens when first load the rtavSetting;
            // 2) it is not contained in the audioOutDeviceList anymore that we got from the service, it happens when the audio output devices changed
            InitPreferredAudioOutDevice();
        }
    }

    private void InitPreferredAudioOutDevice()
    {
        // Only the field is set, not the property, so the service's saved option is left alone.
        // For example, a saved Custom choice with no devices shows Default here but remains
        // stored.
        if (!AudioOutDeviceAvailable)
        {
            // if no AudioOutDevice, set the PreferredAudioOutDevice = Default or All.
            // but the preference must not be updated for next login session, once the device is available
            preferredAudioOutDevice = audioOutService.DeviceSelectOption == AudioOutDeviceSelectOption.All
                ? audioOutDeviceList[1]
                : audioOutDeviceList[0];
            return;
        }

        // Init the PreferredAudioOutDevice from preference, to keep preference and PreferredAudioOutDevice are ALWAYS consistent.
        if (audioOutService.DeviceSelectOption == AudioOutDeviceSelectOption.Default)
        {
            preferredAudioOutDevice = audioOutDeviceList[0];
            return;
        }

        if (audioOutService.DeviceSelectOption == AudioOutDeviceSelectOption.All)
        {
            preferredAudioOutDevice = audioOutDeviceList[1];
            return;
        }

        // specific device was selected by user
        foreach (var listDevice in audioOutDeviceList)
        {
            foreach (var preferDevice in audioOutService.PreferredDeviceList)
            {
                if (preferDevice.Description == listDevice.Description)
                {
                    preferredAudioOutDevice = listDevice;
                    return;
                }
            }
        }

        // no match found, fall back to default device
        preferredAudioOutDevice = audioOutDeviceList[0];
    }

    public Geometry Image => applicationResources.Lookup<Geometry>("VideoCameraIcon/2px");

    public string PreferredWebcamTitle
    {
        get { return string.Format(localizer["RtavPreferredDeviceTitle.Format"], localizer["RtavWebcamStr.Text"]); }
    }

    public string PreferredMicrophoneTitle
    {
        get { return string.Format(localizer["RtavPreferredDeviceTitle.Format"], localizer["RtavMicrophoneStr.Text"]); }
    }

    [NavigatedToSupported]
    public IRtavDeviceInfo PreferredWebcam
    {
        get { return preferredWebcam; }
        set
        {
            // The field is updated first, then the service is written only when real cameras
            // exist, so the placeholder is never saved.
            SetProperty(ref preferredWebcam, value);
            if (WebcamAvailable)
            {
                // Choosing All stores null in the service. InitPreferredWebcam later maps null
                // back to index 0, which is the All entry again.
                if (value?.Id == DeviceIdAll)
                {
                    rtavService.PreferredWebcam = null;
                    return;
                }

                rtavService.PreferredWebcam = value;
            }
        }
    }

    [NavigatedToSupported]
    public bool WebcamAvailable => webcamList?.Count > 0 && webcamList.ElementAtOrDefault(0) != rtavService.NoInstalledWebcamDevice;

    [NavigatedToSupported]
    public IList<IRtavDeviceInfo> WebcamList => webcamList;

    [NavigatedToSupported]
    public IRtavDeviceInfo PreferredMicrophone
    {
        get { return preferredMicrophone; }
        set
        {
            SetProperty(ref preferredMicrophone, value);
            if (MicrophoneAvailable)
            {
                // Unlike the webcam setter, every entry, including All and Default, is passed to
                // the service unchanged.
                rtavService.PreferredMicrophone = value;
            }
        }
    }

    [NavigatedToSupported]
    public bool MicrophoneAvailable => microphoneList?.Count > 0 && microphoneList.ElementAtOrDefault(0) != rtavService.NoInstalledMicrophoneDevice;

    [NavigatedToSupported]
    public IList<IRtavDeviceInfo> MicrophoneList => microphoneList;

    [NavigatedToSupported]
    public IAudioOutDeviceInfo PreferredAudioOutDevice
    {
        get { return preferredAudioOutDevice; }
        set
        {
            // Must be computed before SetProperty, because afterwards the field already holds
            // value. The comparison is by reference.
            PreferredDeviceChanged = preferredAudioOutDevice != value;
            SetProperty(ref preferredAudioOutDevice, value);

            if (AudioOutDeviceAvailable)
            {
                // Default clears the preferred list. All stores the service's own DeviceList. Any
                // other entry is saved as a one-item list with the Custom option.
                if (value.Equals(audioOutService.DefaultDevice))
                {
                    audioOutService.PreferredDeviceList = null;
                    audioOutService.DeviceSelectOption = AudioOutDeviceSelectOption.Default;
                }
                else if (value.Equals(audioOutService.AllDevice))
                {
                    audioOutService.PreferredDeviceList = audioOutService.DeviceList;
                    audioOutService.DeviceSelectOption = AudioOutDeviceSelectOption.All;
                }
                else
                {
                    IList<IAudioOutDeviceInfo> selectedDevices = new List<IAudioOutDeviceInfo>();
                    selectedDevices.Add(value);
                    audioOutService.PreferredDeviceList = selectedDevices;
                    audioOutService.DeviceSelectOption = AudioOutDeviceSelectOption.Custom;
                }
            }
        }
    }

    /// <summary>
    /// The first two entries are the synthetic Default and All, so at least three entries means a
    /// real device exists.
    /// </summary>
    [NavigatedToSupported]
    public bool AudioOutDeviceAvailable => audioOutDeviceList?.Count > 2;

    [NavigatedToSupported]
    public IList<IAudioOutDeviceInfo> AudioOutDeviceList => audioOutDeviceList;

    [NavigatedToSupported]
    public bool PreferredDeviceChanged { get => preferredDeviceChanged; set => SetProperty(ref preferredDeviceChanged, value); }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
        base.OnNavigatedTo(navigationContext);

        // Runs after the base sets Server, and all three lists are rebuilt before the change
        // notifications are raised.
        UpdateWebcams();

        UpdateMicrophones();

        UpdateAudioOutDevices();

        RaisePropertiesChangedOnNavigatedTo();
    }

    public string Title { get; } = Resources.Rtav_Title;

    public RtavSettingViewModel(
        IApplicationResources applicationResources,
        IStringLocalizer localizer,
        IRtavService rtavService,
        IAudioOutService audioOutService,
        IPreference preference,
        IGroupPolicies groupPolicies)
    {
        this.applicationResources = applicationResources;
        this.localizer = localizer;
        this.rtavService = rtavService;
        this.audioOutService = audioOutService;
        this.preference = preference;
        this.groupPolicies = groupPolicies;
    }

    public bool ShowBluetoothInDesktopToolbarMenuIsEnabled
    {
        // The toggle is editable only while group policy leaves ShowBluetoothIcon unset.
        get { return GroupPolicies.ShowBluetoothIcon is null; }
    }

    public bool ShowBluetoothInDesktopToolbarMenuIsOn
    {
        // A policy value takes precedence over the preference. While the policy is set, writes are
        // dropped silently and no notification is raised.
        get => GroupPolicies.ShowBluetoothIcon ?? Preference.ShowBluetoothIcon;
        set
        {
            if (GroupPolicies.ShowBluetoothIcon is null)
            {
                Preference.ShowBluetoothIcon = value;
                RaisePropertyChanged();
            }
        }
    }
}

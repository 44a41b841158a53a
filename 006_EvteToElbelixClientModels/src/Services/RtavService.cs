/*
 * Exposes the SDK's webcam and microphone redirection settings as IRtavDeviceInfo wrappers. Four
 * fixed placeholder entries with a null Id are built once, from localized text. The All and
 * Default placeholders carry a microphone option; the two "no installed device" entries have none.
 * PreferredMicrophone combines the SDK's stored microphone with its microphone option. On read,
 * the option picks a placeholder when no device is stored; on write, both values are set.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;
using EvteTo.Elbelix.Client.SdkExtensions;

namespace EvteTo.Elbelix.Client.Models.Services;
public class RtavService : IRtavService
{
    public IList<IRtavDeviceInfo> WebcamList
    {
        get
        {
            // A fresh list is built on each read; edits to it do not reach the SDK.
            List<IRtavDeviceInfo> list = [];

            foreach (IElbelixRtavDeviceInfo device in SDK.ElbelixClient.Current().RtavWebcamList)
            {
                list.Add(new RtavDeviceInfo(device));
            }

            return list;
        }
    }

    public IList<IRtavDeviceInfo> MicrophoneList
    {
        get
        {
            List<IRtavDeviceInfo> list = [];

            foreach (IElbelixRtavDeviceInfo device in SDK.ElbelixClient.Current().RtavMicrophoneList)
            {
                list.Add(new RtavDeviceInfo(device));
            }

            return list;
        }
    }

    public IRtavDeviceInfo PreferredWebcam
    {
        get
        {
            IElbelixRtavDeviceInfo device = SDK.ElbelixClient.Current().RtavPreferredWebcam;
            // Returns null when the SDK has no preferred webcam.
            return device == null ? null : new RtavDeviceInfo(device);
        }
        set
        {
            if (value == null)
            {
                SDK.ElbelixClient.Current().RtavPreferredWebcam = null;
            }
            else
            {
                // A new SDK device is built from only the Id and Name of the given value.
                SDK.ElbelixClient.Current().RtavPreferredWebcam = SDK.ElbelixClient.Current().CreateElbelixRtavDeviceInfo(value.Id, value.Name);
            }
        }
    }

    public IRtavDeviceInfo AllMicrophoneDevice
    {
        get
        {
            // The same instance is returned every time, and PreferredMicrophone returns this
            // instance when no device is stored and the option is All.
            return allMicrophone;
        }
    }

    public IRtavDeviceInfo DefaultMicrophoneDevice
    {
        get
        {
            return defaultMicrophone;
        }
    }

    public IRtavDeviceInfo NoInstalledWebcamDevice
    {
        get
        {
            return noInstalledWebcam;
        }
    }

    public IRtavDeviceInfo NoInstalledMicrophoneDevice
    {
        get
        {
            return noInstalledMicrophone;
        }
    }

    public IRtavDeviceInfo PreferredMicrophone
    {
        get
        {
            IElbelixRtavDeviceInfo device = SDK.ElbelixClient.Current().RtavPreferredMicrophone;
            if (device == null)
            {
                // This branch runs only when no specific microphone is stored, so the option alone
                // picks the result.
                RtavMicrophoneOption micOption = SDK.ElbelixClient.Current().RtavMicrophoneOption.ToMicrophoneDeviceOption();
                switch (micOption)
                {
                    case RtavMicrophoneOption.All:
                        return AllMicrophoneDevice;
                    case RtavMicrophoneOption.Default:
                        return DefaultMicrophoneDevice;
                    default:
                        // Any other option with no stored device gives null.
                        return null;
                }
            }

            // A stored device is wrapped in a new object on each read.
            return new RtavDeviceInfo(device);
        }
        set
        {
            if (value == null)
            {
                // Clearing the microphone also resets the option to All.
                SDK.ElbelixClient.Current().RtavPreferredMicrophone = null;
                SDK.ElbelixClient.Current().RtavMicrophoneOption = RtavMicrophoneOption.All.ToSdkMicrophoneDeviceOption();
            }
            else
            {
                // The placeholders have a null Id, so none of them stores a device. For example,
                // assigning DefaultMicrophoneDevice stores no device and the Default option, and a
                // later read returns DefaultMicrophoneDevice again.
                SDK.ElbelixClient.Current().RtavPreferredMicrophone = value.Id == null ? null : SDK.ElbelixClient.Current().CreateElbelixRtavDeviceInfo(value.Id, value.Name);
                // The option comes from the given device, so the All and Default placeholders set
                // their own option and store no specific device.
                SDK.ElbelixClient.Current().RtavMicrophoneOption = value.MicrophoneOption.ToSdkMicrophoneDeviceOption();
            }
        }
    }

    public RtavService(IStringLocalizer localizer)
    {
        this.localizer = localizer;

        // The placeholders are built once here and reused, so the getters always return the same
        // instances.
        this.allMicrophone = new RtavDeviceInfo(null, localizer["AudioOutDeviceAll.Text"], RtavMicrophoneOption.All);
        this.defaultMicrophone = new RtavDeviceInfo(null, localizer["AudioOutDeviceDefault.Text"], RtavMicrophoneOption.Default);

        // The shared format string is filled with the localized device name; these two entries get
        // no microphone option.
        this.noInstalledMicrophone = new RtavDeviceInfo(null, string.Format(localizer["RtavNoInstalledDevice.Format"], localizer["RtavMicrophoneStr.Text"]));
        this.noInstalledWebcam = new RtavDeviceInfo(null, string.Format(localizer["RtavNoInstalledDevice.Format"], localizer["RtavWebcamStr.Text"]));
    }

    private readonly IStringLocalizer localizer;
    private readonly IRtavDeviceInfo allMicrophone;
    private readonly IRtavDeviceInfo defaultMicrophone;
    private readonly IRtavDeviceInfo noInstalledMicrophone;
    private readonly IRtavDeviceInfo noInstalledWebcam;
}

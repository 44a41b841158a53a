using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SdkExtensions;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Services
{
    /// <summary>
    /// This class provides method to manage audio output devices on local device.
    /// </summary>
    public class AudioOutService : IAudioOutService
    {
        /// <summary>
        /// Get all audio output devices on local device.
        /// </summary>
        public IList<IAudioOutDeviceInfo> DeviceList
        {
            get
            {
                // A new list is built on every get, so edits to the returned list never reach the
                // client.
                List<IAudioOutDeviceInfo> allDevices = new List<IAudioOutDeviceInfo>();
                var list = ElbelixClient.Current().AudioOutDeviceList;
                foreach (IElbelixAudioOutDeviceInfo device in list)
                {
                    allDevices.Add(new AudioOutDeviceInfo(device.Guid, device.Description));
                }
                return allDevices;
            }
        }

        /// <summary>
        /// Get default audio output device on local device.
        /// </summary>
        public IAudioOutDeviceInfo DefaultDevice
        {
            // Marker Guid for the default device; only its label is localized, and a new instance
            // is returned on each access.
            get => new AudioOutDeviceInfo("@@DefaultDevice@@", (string)localizer["AudioOutDeviceDefault.Text"]);
        }

        /// <summary>
        /// Get all audio output device(as special audio device) on local device.
        /// </summary>
        public IAudioOutDeviceInfo AllDevice
        {
            // Marker Guid for the "all devices" entry, which sits beside real devices in lists.
            get => new AudioOutDeviceInfo("@@AllDevice@@", (string)localizer["AudioOutDeviceAll.Text"]);
        }

        /// <summary>
        /// Get the preferred audio output devices.
        /// </summary>
        public IList<IAudioOutDeviceInfo> PreferredDeviceList
        {
            get
            {
                List<IAudioOutDeviceInfo> preferredDevices = new List<IAudioOutDeviceInfo>();
                // A fresh copy is built on every get, so adding to the returned list does not
                // change the stored preference.
                foreach (IElbelixAudioOutDeviceInfo device in ElbelixClient.Current().AudioOutPreferredDeviceList)
                {
                    preferredDevices.Add(new AudioOutDeviceInfo(device));
                }
                return preferredDevices;
            }
            set
            {
                List<IElbelixAudioOutDeviceInfo> deviceList = new List<IElbelixAudioOutDeviceInfo>();
                // A null value stores an empty list, clearing the preferred devices.
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        // Each item is converted to an SDK object from its Guid and Description,
                        // so other data on the item is not kept.
                        deviceList.Add(ElbelixClient.Current().CreateElbelixAudioOutDeviceInfo(item.Guid, item.Description));
                    }
                }

                // The whole list is replaced in one assignment.
                ElbelixClient.Current().AudioOutPreferredDeviceList = deviceList;
            }
        }

        /// <summary>
        /// Gets or sets the device selection option used to connect to the remote desktop.
        /// </summary>
        public AudioOutDeviceSelectOption DeviceSelectOption
        {
            // Converted to and from the SDK enum on each access; no value is cached here.
            get => ElbelixClient.Current().AudioOutDeviceSelectOption.ToAudioOutDeviceSelectOption();
            set => ElbelixClient.Current().AudioOutDeviceSelectOption = value.ToSdkAudioOutDeviceSelectOption();
        }

        public AudioOutService(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Supplies the labels for the default and "all" entries.
        /// </summary>
        private IStringLocalizer localizer;
    }

}

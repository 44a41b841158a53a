using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class AudioOutSelectionOptionExtensions
    {
        public static AudioOutDeviceSelectOption ToAudioOutDeviceSelectOption(this ElbelixAudioOutDeviceSelectOption option)
        {
            return option switch
            {
                ElbelixAudioOutDeviceSelectOption.AutoSelect => AudioOutDeviceSelectOption.AutoSelect,
                ElbelixAudioOutDeviceSelectOption.PlayOnly => AudioOutDeviceSelectOption.PlayOnly,
                ElbelixAudioOutDeviceSelectOption.PlayAndRecord => AudioOutDeviceSelectOption.PlayAndRecord,
                _ => AudioOutDeviceSelectOption.AutoSelect
            };
        }

        public static ElbelixAudioOutDeviceSelectOption ToSdkAudioOutDeviceSelectOption(
            this AudioOutDeviceSelectOption option)
        {
            return option switch
            {
                AudioOutDeviceSelectOption.AutoSelect => ElbelixAudioOutDeviceSelectOption.AutoSelect,
                AudioOutDeviceSelectOption.PlayOnly => ElbelixAudioOutDeviceSelectOption.PlayOnly,
                AudioOutDeviceSelectOption.PlayAndRecord => ElbelixAudioOutDeviceSelectOption.PlayAndRecord,
                _ => ElbelixAudioOutDeviceSelectOption.AutoSelect
            };
        }
    }
}

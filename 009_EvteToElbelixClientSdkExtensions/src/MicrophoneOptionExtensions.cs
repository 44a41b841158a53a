using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class MicrophoneOptionExtensions
    {
        public static RtavMicrophoneOption ToMicrophoneDeviceOption(
            this ElbelixMicrophoneDeviceOption option)
        {
            return option switch
            {
                ElbelixMicrophoneDeviceOption.Redirect => RtavMicrophoneOption.Redirect,
                ElbelixMicrophoneDeviceOption.LocalBasic => RtavMicrophoneOption.LocalBasic,
                ElbelixMicrophoneDeviceOption.LocalEnhanced => RtavMicrophoneOption.LocalEnhanced,
                _ => RtavMicrophoneOption.Redirect
            };
        }

        public static ElbelixMicrophoneDeviceOption ToSdkMicrophoneDeviceOption(
            this RtavMicrophoneOption option)
        {
            return option switch
            {
                RtavMicrophoneOption.Redirect => ElbelixMicrophoneDeviceOption.Redirect,
                RtavMicrophoneOption.LocalBasic => ElbelixMicrophoneDeviceOption.LocalBasic,
                RtavMicrophoneOption.LocalEnhanced => ElbelixMicrophoneDeviceOption.LocalEnhanced,
                _ => ElbelixMicrophoneDeviceOption.Redirect
            };
        }
    }
}

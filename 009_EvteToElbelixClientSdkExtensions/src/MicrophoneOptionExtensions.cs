/*
 * Converts microphone device selection options between the SDK enum and the contract's RTAV
 * microphone option, in both directions.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class MicrophoneOptionExtensions
    {
        public static RtavMicrophoneOption ToMicrophoneDeviceOption(
            this ElbelixMicrophoneDeviceOption option)
        {
            // All, Default and Preferred map by name; unlike the audio-output mapping, unmatched
            // values fall back to All rather than Default.
            return option switch
            {
                ElbelixMicrophoneDeviceOption.All => RtavMicrophoneOption.All,
                ElbelixMicrophoneDeviceOption.Default => RtavMicrophoneOption.Default,
                ElbelixMicrophoneDeviceOption.Preferred => RtavMicrophoneOption.Preferred,
                _ => RtavMicrophoneOption.All
            };
        }

        public static ElbelixMicrophoneDeviceOption ToSdkMicrophoneDeviceOption(
            this RtavMicrophoneOption option)
        {
            // The reverse mapping mirrors the one above and also falls back to All.
            return option switch
            {
                RtavMicrophoneOption.All => ElbelixMicrophoneDeviceOption.All,
                RtavMicrophoneOption.Default => ElbelixMicrophoneDeviceOption.Default,
                RtavMicrophoneOption.Preferred => ElbelixMicrophoneDeviceOption.Preferred,
                _ => ElbelixMicrophoneDeviceOption.All
            };
        }
    }
}

/*
 * Converts audio-output device selection options between the contract enum and the SDK enum in
 * both directions, matching members by name.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class AudioOutSelectionOptionExtensions
    {
        public static AudioOutDeviceSelectOption ToAudioOutDeviceSelectOption(this ElbelixAudioOutDeviceSelectOption option)
        {
            // Any value outside the three named members, such as an integer cast to the enum,
            // falls back to Default rather than throwing.
            return option switch
            {
                ElbelixAudioOutDeviceSelectOption.Default => AudioOutDeviceSelectOption.Default,
                ElbelixAudioOutDeviceSelectOption.All => AudioOutDeviceSelectOption.All,
                ElbelixAudioOutDeviceSelectOption.Custom => AudioOutDeviceSelectOption.Custom,
                _ => AudioOutDeviceSelectOption.Default
            };
        }

        public static ElbelixAudioOutDeviceSelectOption ToSdkAudioOutDeviceSelectOption(
            this AudioOutDeviceSelectOption option)
        {
            // Mirrors the mapping above; unmatched values also become the SDK Default, so Default,
            // All and Custom each survive a round trip unchanged.
            return option switch
            {
                AudioOutDeviceSelectOption.Default => ElbelixAudioOutDeviceSelectOption.Default,
                AudioOutDeviceSelectOption.All => ElbelixAudioOutDeviceSelectOption.All,
                AudioOutDeviceSelectOption.Custom => ElbelixAudioOutDeviceSelectOption.Custom,
                _ => ElbelixAudioOutDeviceSelectOption.Default
            };
        }
    }
}

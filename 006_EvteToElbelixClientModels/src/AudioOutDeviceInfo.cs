/*
 * Holds an audio output device as an immutable pair of Guid string and description; the SDK
 * constructor copies both values through the string constructor.
 */
namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// An audio output device, identified by its Guid string.
    /// </summary>
    public class AudioOutDeviceInfo : IAudioOutDeviceInfo
    {
        /// <summary>
        /// Reads the device with no null check, so a null device throws.
        /// </summary>
        public AudioOutDeviceInfo(IElbelixAudioOutDeviceInfo device)
          : this(device.Guid, device.Description)
        {
        }

        public AudioOutDeviceInfo(string guid, string description)
        {
            Guid = guid;
            Description = description;
        }

        public string Guid { get; }

        public string Description { get; }
    }
}

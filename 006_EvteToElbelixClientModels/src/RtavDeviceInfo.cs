namespace EvteTo.Elbelix.Client.Models
{
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.SDK;

    /// <summary>
    /// A webcam or microphone for RTAV. A device the SDK reports is a specific (preferred) choice;
    /// the All and Default placeholders carry their own option and no Id.
    /// </summary>
    public class RtavDeviceInfo : IRtavDeviceInfo
    {
        public RtavDeviceInfo(IElbelixRtavDeviceInfo device)
          : this(device.Id, device.Name, RtavMicrophoneOption.Preferred)
        {
        }

        public RtavDeviceInfo(string id, string name)
          : this(id, name, RtavMicrophoneOption.Preferred)
        {
        }

        public RtavDeviceInfo(string id, string name, RtavMicrophoneOption microphoneOption)
        {
            Id = id;
            Name = name;
            MicrophoneOption = microphoneOption;
        }

        public string Id { get; }

        public string Name { get; }

        public RtavMicrophoneOption MicrophoneOption { get; }
    }
}

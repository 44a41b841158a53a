/*
 * Read-only webcam or microphone entry with an id, a name and a microphone option.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IRtavDeviceInfo {
      string Id { get; }

      string Name { get; }

      RtavMicrophoneOption MicrophoneOption { get; }
   }
}

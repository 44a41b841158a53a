/*
 * Read-only audio output device entry that exposes a GUID string and a description.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IAudioOutDeviceInfo {
      string Guid { get; }
      string Description { get; }
   }
}

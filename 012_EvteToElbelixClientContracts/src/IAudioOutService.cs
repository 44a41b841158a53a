/*
 * Audio output device choices: the full list, the default and all-devices entries, plus a settable
 * preferred list and selection mode.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IAudioOutService {
      System.Collections.Generic.IList<IAudioOutDeviceInfo> DeviceList { get; }
      IAudioOutDeviceInfo DefaultDevice { get; }
      IAudioOutDeviceInfo AllDevice { get; }

      System.Collections.Generic.IList<IAudioOutDeviceInfo> PreferredDeviceList { get; set; }
      AudioOutDeviceSelectOption DeviceSelectOption { get; set; }
   }
}

/*
 * Webcam and microphone lists with settable preferred devices and fixed entries for the all,
 * default and none-installed choices.
 */
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IRtavService {
      IList<IRtavDeviceInfo> WebcamList { get; }

      IList<IRtavDeviceInfo> MicrophoneList { get; }

      IRtavDeviceInfo PreferredWebcam { get; set; }
      IRtavDeviceInfo PreferredMicrophone { get; set; }

      IRtavDeviceInfo AllMicrophoneDevice { get; }
      IRtavDeviceInfo DefaultMicrophoneDevice { get; }
      IRtavDeviceInfo NoInstalledMicrophoneDevice { get; }
      IRtavDeviceInfo NoInstalledWebcamDevice { get; }
   }
}

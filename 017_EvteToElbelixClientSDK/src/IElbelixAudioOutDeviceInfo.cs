/*
 * Audio output device record with a settable Guid string and a settable Description string.
 */
using System;

namespace EvteTo.Elbelix.Client.SDK
{
   public interface IElbelixAudioOutDeviceInfo
   {
      string Guid { get; set; }
      string Description { get; set; }
   }
}

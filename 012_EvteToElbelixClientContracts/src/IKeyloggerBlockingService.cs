/*
 * Exposes the keylogger-blocking state, a StateChanged event, and on and off commands.
 */
using System;



namespace EvteTo.Elbelix.Client.Contracts {
   public interface IKeyloggerBlockingService {
      KeyloggerBlockingState State { get; }

      event EventHandler StateChanged;

      void TurnOn();
      void TurnOff();
   }
}

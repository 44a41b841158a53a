/*
 * Single-method service that toggles the on-screen touch keyboard.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IKeyboardService {
      void ToggleTouchKeyboard();
   }
}

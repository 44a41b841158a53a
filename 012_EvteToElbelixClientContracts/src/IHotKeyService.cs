namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Registers global hotkeys for sessions and for the grab-desktop shortcut.
   /// </summary>
   public interface IHotKeyService {

      /// <summary>
      /// Registers all the hotkeys for desktop session
      /// </summary>
      /// <param name="session">Session used for register hotkeys</param>
      void RegisterDesktopHotKeys(ISession session);

      /// <summary>
      /// Registers the shortcut to grab back desktop from browser.
      /// </summary>
      /// <param name="windowPtr">Window pointer</param>
      void RegisterGrabDesktopHotKey(nint windowPtr);

      /// <summary>
      /// Unregisters the shortcut to grab back desktop from browser.
      /// </summary>
      /// <param name="windowPtr">Window pointer</param>
      void UnregisterGrabDesktopHotKey(nint windowPtr);

      /// <summary>
      /// Called upon a hotkey/Shortcut key is pressed
      /// </summary>
      /// <param name="key"></param>
      /// <param name="modifier"></param>
      void HotKeyPressed(object sender, uint key, uint modifier);
   }
}

/*
 * Single-method abstraction for putting text on the clipboard.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IClipboardService {

      void SetText(string content);
   }
}

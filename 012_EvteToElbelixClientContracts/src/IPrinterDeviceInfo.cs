/*
 * Mutable printer entry with a name and default, selected and enabled flags, all settable.
 */
namespace EvteTo.Elbelix.Client.Contracts {
   public interface IPrinterDeviceInfo {
      string Name {
         get;
         set;
      }

      bool IsDefault {
         get;
         set;
      }

      bool IsSelected {
         get;
         set;
      }

      bool IsEnabled {
         get;
         set;
      }
   }
}

/*
 * Holds printers in an ObservableCollection, so bound views see additions and removals, plus a
 * redirection option.
 */
using System.Collections.ObjectModel;

namespace EvteTo.Elbelix.Client.Contracts {
   public interface IPrinterService {
      ObservableCollection<IPrinterDeviceInfo> PrinterList { get; set; }
      PrinterRedirectionOption PrinterRedirOption { get; set; }
   }
}

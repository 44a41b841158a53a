/*
 * Maps printer settings between the app's contract types and the SDK's current ElbelixClient. Each
 * printer entry is copied field by field in both directions, and the redirection option is cast
 * between the two enum types. The class keeps no state, so each access goes straight to the SDK.
 */
using System.Linq;
using System.Collections.ObjectModel;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.Models.Services;

public class PrinterService : IPrinterService
{
    public ObservableCollection<IPrinterDeviceInfo> PrinterList
    {
        get
        {
            // A new collection is built on every read, so editing it does not reach the SDK until
            // it is assigned back through the setter.
            ObservableCollection<IPrinterDeviceInfo> collection = new ObservableCollection<IPrinterDeviceInfo>();

            foreach (IElbelixPrinterInfo printer in SDK.ElbelixClient.Current().PrinterList)
            {
                collection.Add(new PrinterDeviceInfo(
                    printer.Name,
                    printer.IsDefault,
                    printer.IsSelected
                ));
            }

            return collection;
        }
        set
        {
            ObservableCollection<IElbelixPrinterInfo> list = new ObservableCollection<IElbelixPrinterInfo>();

            // Assigning null sends an empty printer list to the SDK.
            if (value != null)
            {
                foreach (IPrinterDeviceInfo printer in value)
                {
                    list.Add(SDK.ElbelixClient.Current().CreateElbelixPrinterInfo(
                        printer.Name,
                        printer.IsDefault,
                        printer.IsSelected
                    ));
                }
            }

            SDK.ElbelixClient.Current().PrinterList = list.ToList();
        }
    }

    public PrinterRedirectionOption PrinterRedirOption
    {
        get
        {
            // This numeric cast only holds if both enums use the same underlying values.
            return (PrinterRedirectionOption)SDK.ElbelixClient.Current().PrinterRedirOption;
        }
        set
        {
            SDK.ElbelixClient.Current().PrinterRedirOption = (ElbelixPrinterRedirOption)value;
        }
    }
}

/*
 * Shows the printer redirection option and printer list of an IPrinterService for binding and
 * writes changes back to it. The constructor copies the service's printers into one observable
 * collection, which the LocalPrinterList getter clears and refills in place, enabling each printer
 * only under OnlySelectedPrinters. While that option is cached, printers added to the collection
 * get a PropertyChanged handler that writes the whole collection back to the service.
 */
namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using EvteTo.Elbelix.Client.Models;
    using EvteTo.Elbelix.Client.UI.Contracts;
    using EvteTo.Elbelix.Client.Contracts;

    public class VIPSettingViewModel : ServerSettingViewModelBase
    {
        IPrinterService printerService;
        /// <summary>
        /// Cached copy of the service's option, refreshed only by the PrinterRedirOption getter;
        /// until that getter runs it holds the enum's default value.
        /// </summary>
        PrinterRedirectionOption option;
        ObservableCollection<IPrinterDeviceInfo> printerList;
        public PrinterRedirectionOption PrinterRedirOption
        {
            get
            {
                option = printerService.PrinterRedirOption;
                return option;
            }
            set
            {
                printerService.PrinterRedirOption = value;

                RaisePropertyChanged("PrinterRedirOption");
                // The list is announced after the option because its getter marks printers with
                // the cached option, which only the option's getter refreshes.
                RaisePropertyChanged("LocalPrinterList");
            }
        }

        public ObservableCollection<IPrinterDeviceInfo> LocalPrinterList
        {
            get
            {
                printerList.Clear();
                foreach (IPrinterDeviceInfo item in printerService.PrinterList)
                {
                    // For example, OnlySelectedPrinters enables every printer, and any other
                    // option disables them all.
                    item.IsEnabled = option == PrinterRedirectionOption.OnlySelectedPrinters;
                    printerList.Add(item);
                }

                return printerList;
            }
        }

        void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (option != PrinterRedirectionOption.OnlySelectedPrinters)
            {
                return;
            }

            // A Reset raised by Clear carries neither list, so neither loop runs for it; the casts
            // throw for items that are not PrinterDeviceInfo.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ((PrinterDeviceInfo)item).PropertyChanged += ChildOnPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    ((PrinterDeviceInfo)item).PropertyChanged -= ChildOnPropertyChanged;
                }
            }
        }

        void ChildOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            printerService.PrinterList = this.printerList;
        }

        /// <summary>
        /// The handler is attached after the initial copy, so the printers copied here get no
        /// PropertyChanged handler.
        /// </summary>
        public VIPSettingViewModel(IPrinterService printerService)
        {
            this.printerService = printerService;
            printerList = new ObservableCollection<IPrinterDeviceInfo>();
            foreach (var item in printerService.PrinterList)
            {
                printerList.Add(item);
            }

            printerList.CollectionChanged += CollectionChanged;
        }

    }
}

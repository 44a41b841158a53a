namespace EvteTo.Elbelix.Client.Models
{
    using Prism.Mvvm;
    using EvteTo.Elbelix.Client.Contracts;

    /// <summary>
    /// A local printer for redirection; every field is writable and raises PropertyChanged, so a
    /// settings view can bind to it and save the list when an entry changes.
    /// </summary>
    public class PrinterDeviceInfo : BindableBase, IPrinterDeviceInfo
    {
        private string name;
        private bool isDefault;
        private bool isSelected;
        private bool isEnabled;

        public PrinterDeviceInfo(string name, bool isDefault, bool isSelected)
        {
            this.name = name;
            this.isDefault = isDefault;
            this.isSelected = isSelected;
        }

        public string Name { get => name; set => SetProperty(ref name, value); }

        public bool IsDefault { get => isDefault; set => SetProperty(ref isDefault, value); }

        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

        public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }
    }
}

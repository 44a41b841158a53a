/*
 * Holds a message passed in at construction for display; the message is read-only afterwards.
 */
using Microsoft.Extensions.Localization;
using Prism.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class CodeMonitorErrorViewModel : BindableBase
    {
        private IStringLocalizer localizer;

        private string message;

        public string Message
        {
            get => message;
        }

        public CodeMonitorErrorViewModel(IStringLocalizer localizer, string message)
        {
            this.localizer = localizer;
            this.message = message;
        }
    }
}

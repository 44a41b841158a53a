/*
 * Supplies a session-timeout message and a flag for whether a forever session exists. Both are
 * fixed at construction, and the message falls back to a localized default.
 */
using Microsoft.Extensions.Localization;
using Prism.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class BrokerSessionTimeoutViewModel : BindableBase
    {
        private IStringLocalizer localizer;

        private bool foreverSessionExisting;
        private string message;

        public bool ForeverSessionExisting
        {
            get => foreverSessionExisting;
            set => SetProperty(ref foreverSessionExisting, value);
        }

        public string Message
        {
            get
            {
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                else
                {
                    // A null or empty message from the caller falls back to the localized
                    // timed-out text.
                    return localizer["BrokerSessionTimedout.Text"];
                }
            }
        }

        public BrokerSessionTimeoutViewModel(IStringLocalizer localizer, bool foreverSessionExisting, string message)
        {
            this.localizer = localizer;
            this.ForeverSessionExisting = foreverSessionExisting;
            this.message = message;
        }
    }
}

/*
 * Wraps a username for display in lists, keeping the raw name in the public UserName field.
 */
using Microsoft.Extensions.Localization;
using Prism.Mvvm;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class UserNameViewModel : BindableBase
    {
        public string UserName;
        private bool isDefault;
        private IStringLocalizer localizer;

        public UserNameViewModel(string username, bool isDefault, IStringLocalizer localizer)
        {
            this.UserName = username;
            this.isDefault = isDefault;
            this.localizer = localizer;
        }

        /// <summary>
        /// For the default user the name is inserted into the localized "DefaultUser.Format"
        /// string; otherwise the name is returned unchanged.
        /// </summary>
        public override string ToString()
        {
            if (this.isDefault)
            {
                return (string)this.localizer["DefaultUser.Format", UserName];
            }
            else
            {
                return this.UserName;
            }
        }
    }
}

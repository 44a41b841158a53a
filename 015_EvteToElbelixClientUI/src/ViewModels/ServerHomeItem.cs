/*
 * Bindable list item with a name fixed at construction and a vector image that can be replaced
 * later.
 */
using Prism.Mvvm;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class ServerHomeItem : BindableBase
    {
        private string name;

        public string Name
        {
            get
            {
                return name;
            }
        }

        private Geometry image;

        public Geometry Image
        {
            get
            {
                return image;
            }
            set
            {
                // Raises a change notification only when the geometry actually changes.
                SetProperty(ref image, value);
            }
        }

        public ServerHomeItem(string name)
        {
            this.name = name;
        }
    }
}

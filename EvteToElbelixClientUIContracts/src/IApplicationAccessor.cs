/*
 * Exposes the image the application uses as its notification icon.
 */
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IApplicationAccessor
    {
        ImageSource NotifyIcon { get; }
    }
}

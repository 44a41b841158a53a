/*
 * Shows or hides the notification icon for a context object, and sends plain or toast
 * notifications.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface INotificationService
    {
        void ShowIcon(object context);

        void HideIcon();

        void SendNotification(string title, string message);

        void SendToastNotification(string title, string message);
    }
}

/*
 * Manages the tray icon and delivers user notifications, either as a Windows toast or as a balloon
 * tip on that icon. ShowIcon creates the icon lazily on its first call and only while the main
 * window still exists. Every balloon path depends on that icon, so SendNotification and the toast
 * fallback only log a warning until ShowIcon has run. SendToastNotification checks group policy
 * first, then OS version and the user's toast setting, before choosing between toast and balloon.
 */
using Microsoft.Extensions.Logging;
using System.Windows.Forms;
using System.Windows.Threading;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using EvteTo.Elbelix.Client.UI.Contracts;
using EvteTo.Elbelix.Client.UI.Views;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// The notification service responsible for handling possible notification targets.
/// </summary>
internal class NotificationService : INotificationService
{
    private readonly IApplication app;
    private readonly IGroupPolicies? groupPolicies;
    private readonly ISystemEnvironment systemEnvironment;
    private readonly ILogger logger;
    /// <summary>
    /// Read once at construction, so later OS checks use this cached value instead of asking
    /// systemEnvironment again.
    /// </summary>
    private readonly bool isWindows10OrGreater;

    /// <summary>
    /// Stays null until the first successful ShowIcon call; HideIcon never clears it, so the same
    /// instance is reused.
    /// </summary>
    private NotifyIconHost? notifyIcon;

    /// <summary>
    /// Gets or sets the timeout in milliseconds.
    /// </summary>
    public int Timeout { get; set; } = 10000;

    public NotificationService(IApplication app, ISystemEnvironment systemEnvironment)
    {
        this.app = app;
        groupPolicies = app.Policies;
        this.systemEnvironment = systemEnvironment;
        isWindows10OrGreater = systemEnvironment.IsWindows10OrGreater;
        logger = app.GetLogger<NotificationService>();
    }

    /// <summary>
    /// Shows the notification icon in the taskbar notification area.
    /// </summary>
    /// <param name="context">The data context.</param>
    public void ShowIcon(object context)
    {
        // Comparing against true also treats a null MainWindow as closed, so no icon is created
        // without a live window.
        if (app.MainWindow?.IsWindow() != true)
        {
            logger.For().Debug("The main window has been closed.");
            return;
        }

        // The context only takes effect when the icon is first created; later calls with a
        // different context keep the original DataContext.
        if (notifyIcon == null)
        {
            notifyIcon = new NotifyIconHost
            {
                DataContext = context
            };
        }

        // Also makes an icon visible again after HideIcon.
        notifyIcon.Visibility = System.Windows.Visibility.Visible;
    }

    /// <summary>
    /// Hides the notification icon.
    /// </summary>
    public void HideIcon()
    {
        if (notifyIcon != null)
        {
            notifyIcon.Visibility = System.Windows.Visibility.Hidden;
        }
    }

    /// <summary>
    /// Sends a notification in the application.
    /// </summary>
    /// <param name="title">The title of the notification.</param>
    /// <param name="message">The message of the notification.</param>
    public void SendNotification(string title, string message)
    {
        logger.For().Info("Notification: {Title}\r\n{Message}", title, message);
        if (notifyIcon != null)
        {
            // An anonymous object with Title and Message properties becomes the balloon's content.
            notifyIcon.BalloonContent = new
            {
                Title = title,
                Message = message
            };

            // Timeout defaults to 10000 ms unless a caller changes it.
            notifyIcon.ShowCustomBalloonTip(Timeout);
        }
        else
        {
            logger.For().Warn("The notification is not supported.");
        }
    }

    private bool IsToastNotifierAvailable()
    {
        if (!isWindows10OrGreater)
        {
            return false;
        }

        // Creates a notifier for the application's UserModelId; SendToast later creates its own
        // rather than reusing this one.
        var toastNotifier = ToastNotificationManager.CreateToastNotifier(app.UserModelId);
        var isAvailable = toastNotifier != null;
        if (!isAvailable)
        {
            return false;
        }

        // Reading Setting can throw, and any exception is treated as toasts being unavailable
        // rather than being passed on.
        try
        {
            logger.For().Info("The toast notification is {ToastSetting}", toastNotifier!.Setting);
            isAvailable = toastNotifier.Setting == NotificationSetting.Enabled;
        }
        catch
        {
            logger.For().Warn("The toast notification setting couldn't be retrieved.");
            isAvailable = false;
        }

        logger.For().Debug("The toast notification available state: {Available}.", isAvailable);
        return isAvailable;
    }

    /// <summary>
    /// Sends a notification in the application.
    /// </summary>
    /// <param name="title">The title of the notification.</param>
    /// <param name="message">The message of the notification.</param>
    public void SendToastNotification(string title, string message)
    {
        logger.For().Info("\r\n{Title}\r\n{Message}", title, message);
        // When the policy disables toasts the method returns early, so no balloon fallback is
        // shown either.
        if (groupPolicies?.DisableToast == true)
        {
            logger.For().Debug("The notification is disabled.");
            return;
        }

        // Order of preference is toast, then the tray icon's standard balloon, then only a logged
        // warning.
        if (IsToastNotifierAvailable())
        {
            SendToast(title, message);
        }
        else if (notifyIcon != null)
        {
            notifyIcon.ShowBalloonTip(Timeout, title, message, null);
        }
        else
        {
            logger.For().Warn("The notification is not supported.");
        }
    }

    private void SendToast(string title, string message)
    {
        // The ToastText02 template has two text elements: the first receives the title and the
        // second the message.
        var template = ToastNotificationManager.GetTemplateContent(ToastTemplateType.ToastText02);
        var textNodes = template.GetElementsByTagName("text");
        textNodes[0].AppendChild(template.CreateTextNode(title));
        textNodes[1].AppendChild(template.CreateTextNode(message));
        var toast = new ToastNotification(template);

        ToastNotificationManager.CreateToastNotifier(app.UserModelId).Show(toast);
    }
}

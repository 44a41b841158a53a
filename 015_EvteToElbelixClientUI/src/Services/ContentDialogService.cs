using System.Media;
using System.Windows;
using System.Windows.Controls;
using ModernWpf;
using ModernWpf.Controls;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Creates and shows content dialogs. A dialog is shown for a host (a window, a view model or a
/// service) and at most one dialog is open per host, so Hide(host) finds the dialog to close.
/// </summary>
public class ContentDialogService : IContentDialogService
{
    private readonly Dictionary<object, ContentDialog> openDialogs = new();

    /// <summary>
    /// A dialog whose content shows the title in large type above the content; text content
    /// wraps and can be selected and copied.
    /// </summary>
    public ContentDialog CreateReadableContentDialog(string title, object content)
    {
        var panel = new StackPanel { MaxWidth = 480 };
        if (!string.IsNullOrEmpty(title))
        {
            panel.Children.Add(new TextBlock
            {
                Text = title,
                FontSize = 20,
                FontWeight = FontWeights.SemiBold,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 12),
            });
        }

        if (content is string text)
        {
            panel.Children.Add(new TextBox
            {
                Text = text,
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                BorderThickness = new Thickness(0),
                Background = System.Windows.Media.Brushes.Transparent,
                Padding = new Thickness(0),
            });
        }
        else if (content is UIElement element)
        {
            panel.Children.Add(element);
        }
        else if (content != null)
        {
            panel.Children.Add(new ContentPresenter { Content = content });
        }

        return new ContentDialog { Content = panel };
    }

    public Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner)
    {
        return ShowAsync(dialog, owner, owner);
    }

    public Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner, bool useErrorSound, bool showInTaskbar)
    {
        return ShowAsync(dialog, owner, owner, useErrorSound, showInTaskbar);
    }

    /// <summary>
    /// Shows the dialog over owner for host and completes with the button that closed it. A dialog
    /// still open for the same host is hidden first. When owner is hidden (or showInTaskbar is
    /// set) the dialog's window gets its own taskbar button.
    /// </summary>
    public async Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner, object host, bool useErrorSound = false, bool showInTaskbar = false)
    {
        host ??= owner ?? (object)dialog;
        if (openDialogs.TryGetValue(host, out var previous) && previous != dialog)
        {
            previous.Hide();
        }
        openDialogs[host] = dialog;

        // The dialog is placed over the active window, so the owner is brought to the front first.
        if (owner?.IsVisible == true && !owner.IsActive)
        {
            owner.Activate();
        }

        void OnOpened(ContentDialog d, ContentDialogOpenedEventArgs e)
        {
            // Only a window that hosts the dialog alone is changed, never a window the dialog
            // was placed into by the caller.
            if (Window.GetWindow(d) is Window window && window.Content == d && window != owner)
            {
                window.ShowInTaskbar = showInTaskbar || window.Owner == null;
            }
            if (useErrorSound)
            {
                SystemSounds.Hand.Play();
            }
        }
        dialog.Opened += OnOpened;

        try
        {
            return await dialog.ShowAsync().ConfigureAwait(true);
        }
        finally
        {
            dialog.Opened -= OnOpened;
            if (openDialogs.TryGetValue(host, out var current) && current == dialog)
            {
                openDialogs.Remove(host);
            }
        }
    }

    /// <summary>
    /// Hides the dialog open for owner (the host it was shown for), if any, then calls callback.
    /// </summary>
    public void Hide(object owner, Action callback = null)
    {
        if (owner != null && openDialogs.TryGetValue(owner, out var dialog))
        {
            openDialogs.Remove(owner);
            dialog.Hide();
        }
        callback?.Invoke();
    }
}

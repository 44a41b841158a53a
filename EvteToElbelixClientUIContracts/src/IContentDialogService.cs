/*
 * Creates ModernWpf content dialogs and shows them over a WPF owner window, returning the user's
 * ContentDialogResult asynchronously; dialogs are hidden again by owner.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ModernWpf.Controls;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IContentDialogService
    {
        ContentDialog CreateReadableContentDialog(string title, object content);

        Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner);

        Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner, bool useErrorSound, bool showInTaskbar);

        /// <summary>
        /// The overload with a host keeps error sound and taskbar display off unless asked for.
        /// </summary>
        Task<ContentDialogResult> ShowAsync(ContentDialog dialog, Window owner, object host, bool useErrorSound = false, bool showInTaskbar = false);

        /// <summary>
        /// The callback is optional and defaults to null.
        /// </summary>
        void Hide(object owner, Action callback = null);
    }
}

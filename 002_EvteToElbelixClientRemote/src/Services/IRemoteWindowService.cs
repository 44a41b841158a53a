/*
 * Extends the window and framework-element services with state and operations specific to a remote
 * session window. It covers fullscreen across chosen monitors, windowed bounds and state, a shade
 * bar, grab and pin flags, and overlay content. It also provides placement and resizing, dialogs,
 * and an event raised when the work area changes. Hiding and closing report completion through a
 * callback, while content dialogs return a task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Mvvm;
using ContentDialogResult = ModernWpf.Controls.ContentDialogResult;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IRemoteWindowService : IWindowService, IFrameworkElementService
    {
        bool IsFullscreen { get; }

        IMonitor Monitor { get; }

        Rect WindowedBounds { get; set; }

        WindowState WindowedState { get; set; }

        bool IsShadeBarVisible { get; }

        bool IsGrabbed { get; set; }

        bool IsRemoteEnabled { get; set; }

        bool AllowShadeBar { get; set; }

        bool InitialPinState { get; set; }

        event EventHandler<EventArgs> WorkareaChanged;

        /// <summary>
        /// Takes the set of monitors to span rather than a single monitor.
        /// </summary>
        void EnterFullscreen(IEnumerable<IMonitor> monitors);

        void ExitFullscreen();

        IntPtr GetFocusedWindow();

        void ShowOverlaidContent(UIElement overlay);

        void HideOverlaidContent();

        void ShowShadeBar(bool show);

        void FocusOnShadeBar();

        /// <summary>
        /// Takes a callback instead of returning a task.
        /// </summary>
        void HideAsync(Action callback);

        void CloseAsync(Action callback);

        void SetWindowPlacement(Rect windowBounds);

        void SetWindowPos(Rect windowBounds);

        void EvaluateShadeBarAutoHideStatus(bool value);

        void SetRemoteHostReady();

        void ResizeRemoteHost(Int32 width, Int32 height);

        /// <summary>
        /// The new() constraint lets an implementation create the window type itself. By default
        /// the dialog is kept out of the taskbar and activated when shown.
        /// </summary>
        void ShowDialog<T>(object context, bool showInTaskbar = false, bool showActivated = true, Action callback = null) where T : Window, new();

        /// <summary>
        /// Returns the ModernWpf result for the pressed button. Button texts are optional, and the
        /// primary button is the default.
        /// </summary>
        Task<ContentDialogResult> ShowContentDialogAsync(string title,
                                                         string content,
                                                         string primaryButtonText = null,
                                                         string secondaryButtonText = null,
                                                         ModernWpf.Controls.ContentDialogButton defaultButton = ModernWpf.Controls.ContentDialogButton.Primary);
    }
}

/*
 * Extends the framework element service with the state, events and commands of a top-level WPF
 * window, so callers can size, place, style, show, activate, hide and close a window through the
 * interface alone. Besides members that mirror the WPF Window class, it adds a native handle, the
 * underlying window, rectangles for the window and its monitor, a resize flag, and shortcuts to
 * maximize, minimize, restore, activate or bring the window to the foreground.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public interface IWindowService : IFrameworkElementService
    {
        SizeToContent SizeToContent { get; set; }
        bool ShowInTaskbar { get; set; }
        bool ShowActivated { get; set; }
        
        Rect RestoreBounds { get; }
        ResizeMode ResizeMode { get; set; }

        WindowCollection OwnedWindows { get; }

        Window Owner { get; set; }
        string Title { get; set; }

        bool IsActive { get; }
        bool Topmost { get; set; }

        WindowStartupLocation WindowStartupLocation { get; set; }
        WindowState WindowState { get; set; }
        WindowStyle WindowStyle { get; set; }

        ImageSource Icon { get; set; }

        double Left { get; set; }
        double Top { get; set; }

        bool IsWindow { get; }
        bool IsDisposed { get; }

        IntPtr Handle { get; }
        Window Window { get; }

        Rect MonitorRect { get; }
        Rect WindowRect { get; }

        bool CanResize { get; set; }

        event EventHandler LocationChanged;
        event EventHandler Activated;
        /// <summary>
        /// Closing takes a cancel handler, so a subscriber can set Cancel to keep the window open.
        /// </summary>
        event System.ComponentModel.CancelEventHandler Closing;
        event EventHandler ContentRendered;
        event EventHandler Deactivated;
        event DpiChangedEventHandler DpiChanged;
        event EventHandler Closed;
        event EventHandler StateChanged;
        event EventHandler Initialized;

        bool Activate();
        void Close();
        void DragMove();
        void Show();
        void Hide();
        void Maximize();
        void Minimize();
        void Restore();
        void SetActive();
        void SetForeground();
    }
}

// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System.Windows;

namespace ModernWpf.Controls.Primitives
{
    /// <summary>
    /// UseModernWindowStyle, which the project switches off for its kiosk window. This stand-in has
    /// no modern window style, so the value is only recorded.
    /// </summary>
    public static class WindowHelper
    {
        public static readonly DependencyProperty UseModernWindowStyleProperty = DependencyProperty.RegisterAttached(
            "UseModernWindowStyle", typeof(bool), typeof(WindowHelper), new PropertyMetadata(false));

        public static bool GetUseModernWindowStyle(Window window) => (bool)window.GetValue(UseModernWindowStyleProperty);

        public static void SetUseModernWindowStyle(Window window, bool value) => window.SetValue(UseModernWindowStyleProperty, value);
    }
}

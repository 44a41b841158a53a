using System.Windows;

namespace EvteTo.Elbelix.Client.Controls
{
    /// <summary>
    /// Attached settings of a window's title bar.
    /// </summary>
    public static class TitleBar
    {
        /// <summary>
        /// Whether the window shows its caption; true unless set.
        /// </summary>
        public static readonly DependencyProperty IsTitleVisibleProperty = DependencyProperty.RegisterAttached(
            "IsTitleVisible", typeof(bool), typeof(TitleBar), new FrameworkPropertyMetadata(true));

        public static bool GetIsTitleVisible(Window window) => (bool)window.GetValue(IsTitleVisibleProperty);

        public static void SetIsTitleVisible(Window window, bool value) => window.SetValue(IsTitleVisibleProperty, value);
    }
}

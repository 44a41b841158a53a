// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System.Windows;
using System.Windows.Controls;

namespace ModernWpf.Controls.Primitives
{
    /// <summary>
    /// IsEnabled, set on a PasswordBox, makes this helper keep the read-only attached
    /// PlaceholderTextVisibility in step with whether the box is empty (for a template to bind to).
    /// With IsEnabled false the owner of the box maintains it through the non-public setter.
    /// </summary>
    public static class PasswordBoxHelper
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false, OnIsEnabledChanged));

        private static readonly DependencyPropertyKey PlaceholderTextVisibilityPropertyKey = DependencyProperty.RegisterAttachedReadOnly(
            "PlaceholderTextVisibility", typeof(Visibility), typeof(PasswordBoxHelper), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty PlaceholderTextVisibilityProperty = PlaceholderTextVisibilityPropertyKey.DependencyProperty;

        public static bool GetIsEnabled(PasswordBox passwordBox) => (bool)passwordBox.GetValue(IsEnabledProperty);

        public static void SetIsEnabled(PasswordBox passwordBox, bool value) => passwordBox.SetValue(IsEnabledProperty, value);

        public static Visibility GetPlaceholderTextVisibility(DependencyObject element) => (Visibility)element.GetValue(PlaceholderTextVisibilityProperty);

        private static void SetPlaceholderTextVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(PlaceholderTextVisibilityPropertyKey, value);
        }

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PasswordBox passwordBox)
            {
                return;
            }

            passwordBox.PasswordChanged -= OnPasswordChanged;
            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += OnPasswordChanged;
                UpdatePlaceholderTextVisibility(passwordBox);
            }
        }

        private static void OnPasswordChanged(object sender, RoutedEventArgs e) => UpdatePlaceholderTextVisibility((PasswordBox)sender);

        private static void UpdatePlaceholderTextVisibility(PasswordBox passwordBox)
        {
            SetPlaceholderTextVisibility(passwordBox, passwordBox.SecurePassword.Length > 0 ? Visibility.Collapsed : Visibility.Visible);
        }
    }
}

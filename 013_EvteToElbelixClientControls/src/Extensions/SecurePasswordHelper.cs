/*
 * Attaches to a password box, keeps a bindable SecureString in step with what the user types, and
 * runs a custom reveal button in place of the built-in one. Setting IsEnabled creates one helper
 * per box and stores it in a private attached property; that property's change callback detaches
 * the old helper and attaches the new one. Attaching hooks the box's events and, once the template
 * is applied, the template's "TextBox" part, which holds the plain password only while it is
 * visible. That text is wiped on every change and on detach, and cut and copy are refused on it.
 */
using ModernWpf.Controls;
using ModernWpf.Controls.Primitives;
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    public class SecurePasswordHelper : DependencyObject
    {
        /// <summary>
        /// Turning this on or off is the only way a helper is created or removed for a box.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
          "IsEnabled", typeof(Boolean), typeof(SecurePasswordHelper), new PropertyMetadata(false, OnIsEnabledChanged)
        );

        /// <summary>
        /// Changes coming from a binding are pushed into the box; changes made by typing are
        /// written back from OnPasswordChanged.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
          "Password", typeof(SecureString), typeof(SecurePasswordHelper),
          new FrameworkPropertyMetadata((SecureString)null, (d, e) => GetHelper(d)?.OnPasswordPropertyChanged(e))
        );

        public static readonly DependencyProperty PasswordRevealModeProperty = DependencyProperty.RegisterAttached(
          "PasswordRevealMode", typeof(PasswordRevealMode), typeof(SecurePasswordHelper),
          new FrameworkPropertyMetadata(PasswordRevealMode.Hidden, (d, e) => GetHelper(d)?.OnPasswordRevealModeChanged(e))
        );

        /// <summary>
        /// Holds the per-box helper instance, so the change callbacks for Password and
        /// PasswordRevealMode can find it; they do nothing when no helper is set.
        /// </summary>
        private static readonly DependencyProperty HelperProperty =
          DependencyProperty.RegisterAttached("Helper", typeof(SecurePasswordHelper), typeof(SecurePasswordHelper), new PropertyMetadata(OnHelperChanged));

        // http://stackoverflow.com/questions/2344378/disable-cut-copy-and-paste-on-wpf-textbox
        private static readonly CommandBinding TextBoxCutBinding =
          new CommandBinding(ApplicationCommands.Cut, null, OnDisabledCommandCanExecute);
        private static readonly CommandBinding TextBoxCopyBinding =
          new CommandBinding(ApplicationCommands.Copy, null, OnDisabledCommandCanExecute);

        /// <summary>
        /// Visual state names that the box's template must define for the reveal button to show or
        /// hide.
        /// </summary>
        private const string ButtonVisibleState = "ButtonVisible";
        private const string ButtonCollapsedState = "ButtonCollapsed";

        private readonly PasswordBox passwordBox;

        /// <summary>
        /// Set by this helper's own focus handlers; UpdateVisualState requires both this and the
        /// box's IsFocused to be true.
        /// </summary>
        private bool isFocused;

        /// <summary>
        /// The last copy this helper wrote to the Password property; it is disposed once replaced.
        /// </summary>
        private SecureString ownedPassword;

        public SecurePasswordHelper(PasswordBox passwordBox)
        {
            this.passwordBox = passwordBox;
        }

        public static void SetIsEnabled(DependencyObject dp, Boolean value)
        {
            dp.SetValue(IsEnabledProperty, value);
        }

        public static Boolean GetIsEnabled(DependencyObject dp)
        {
            return (Boolean)dp.GetValue(IsEnabledProperty);
        }

        public static SecureString GetPassword(DependencyObject dp)
        {
            return (SecureString)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, SecureString value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        public static PasswordRevealMode GetPasswordRevealMode(PasswordBox passwordBox)
        {
            return (PasswordRevealMode)passwordBox.GetValue(PasswordRevealModeProperty);
        }

        public static void SetPasswordRevealMode(PasswordBox passwordBox, PasswordRevealMode value)
        {
            passwordBox.SetValue(PasswordRevealModeProperty, value);
        }

        private static void SetPlaceholderTextVisibility(DependencyObject dp, Visibility value)
        {
            // Calls the non-public static SetPlaceholderTextVisibility on PasswordBoxHelper
            // through reflection.
            typeof(PasswordBoxHelper).
                GetMethod("SetPlaceholderTextVisibility", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).
                Invoke(null, new object[] { dp, value });
        }

        private TextBox TextBox { get; set; }

        /// <summary>
        /// True while OnPasswordChanged writes the typed password back to the Password property, so
        /// OnPasswordPropertyChanged does not push that same value straight back into the box.
        /// </summary>
        private Boolean IsPasswordChanging { get; set; }

        private PasswordRevealMode PasswordRevealMode => GetPasswordRevealMode(passwordBox);

        private static SecurePasswordHelper GetHelper(DependencyObject dp)
        {
            return (SecurePasswordHelper)dp.GetValue(HelperProperty);
        }

        private static void SetHelper(DependencyObject dp, SecurePasswordHelper value)
        {
            dp.SetValue(HelperProperty, value);
        }

        private static void OnHelperChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the property gives only an old value, so the helper is detached; setting a
            // new helper detaches any previous one first.
            if (e.OldValue is SecurePasswordHelper oldHelper)
            {
                oldHelper.Detach();
            }

            if (e.NewValue is SecurePasswordHelper newHelper)
            {
                newHelper.Attach();
            }
        }

        private void OnPasswordPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsPasswordChanging)
            {
                return;
            }

            // Hands a copy of the bound value to the box's non-public SetSecurePassword method;
            // the copy is disposed when this method returns, and a null value passes null.
            using var securePassword = ((SecureString)e.NewValue)?.Copy();
            passwordBox.GetType()
                .GetMethod("SetSecurePassword", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).
                Invoke(passwordBox, new object[] { securePassword });
        }

        private void OnPasswordRevealModeChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTextBox();
            UpdateVisualState();
        }

        private static void OnDisabledCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the command as handled stops the text box's own handlers from enabling cut
            // or copy again.
            e.CanExecute = false;
            e.Handled = true;
        }

        private static void OnIsEnabledChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            var passwordBox = dp as PasswordBox;

            // Disable the built-in password reveal button.
            passwordBox.SetValue(PasswordBoxHelper.IsEnabledProperty, false);

            // The change callback runs only when the value actually changes, so setting true twice
            // does not create a second helper.
            if ((Boolean)e.NewValue)
            {
                SetHelper(passwordBox, new SecurePasswordHelper(passwordBox));
            }
            else
            {
                passwordBox.ClearValue(HelperProperty);
            }
        }

        private void Attach()
        {
            passwordBox.PasswordChanged += OnPasswordChanged;
            passwordBox.GotFocus += OnGotFocus;
            passwordBox.LostFocus += OnLostFocus;

            // Template parts are not there until the box has loaded, so the template work waits
            // for Loaded when needed.
            if (passwordBox.IsLoaded)
            {
                OnApplyTemplate();
            }
            else
            {
                passwordBox.Loaded += OnLoaded;
            }
        }

        private void Detach()
        {
            passwordBox.PasswordChanged -= OnPasswordChanged;
            passwordBox.GotFocus -= OnGotFocus;
            passwordBox.LostFocus -= OnLostFocus;
            passwordBox.Loaded -= OnLoaded;

            if (TextBox != null)
            {
                TextBox.CommandBindings.Remove(TextBoxCutBinding);
                TextBox.CommandBindings.Remove(TextBoxCopyBinding);
                TextBox.TextChanged -= OnTextBoxTextChanged;
                TextBox.IsVisibleChanged -= OnTextBoxIsVisibleChanged;

                // Wipes the plain password held by the text box before it is emptied, so it does
                // not stay in memory after the helper is removed.
                CleanUpPlainPassword(TextBox.Text);
                TextBox.Clear();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself so the template is set up only once per attach.
            passwordBox.Loaded -= OnLoaded;
            OnApplyTemplate();
        }

        private void OnApplyTemplate()
        {
            // Applying the template first lets FindName find the named "TextBox" part; without
            // that part only the visual state is updated.
            passwordBox.ApplyTemplate();

            TextBox = (passwordBox.Template?.FindName("TextBox", passwordBox) as TextBox);
            if (TextBox != null)
            {
                // With undo turned off, earlier plain-text values are not kept on the undo stack.
                TextBox.IsUndoEnabled = false;
                TextBox.UndoLimit = 0;

                SpellCheck.SetIsEnabled(TextBox, false);

                TextBox.CommandBindings.Add(TextBoxCutBinding);
                TextBox.CommandBindings.Add(TextBoxCopyBinding);
                TextBox.TextChanged += OnTextBoxTextChanged;
                TextBox.IsVisibleChanged += OnTextBoxIsVisibleChanged;

                UpdateTextBox();
            }

            // The first state is set without transitions, so the button does not animate on load.
            UpdateVisualState(false);
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = ((TextBox)sender).Text;
            CleanUpPlainPassword(text);
        }

        private unsafe void CleanUpPlainPassword(String text)
        {
            if (text == null)
            {
                return;
            }

            // Pins the string and overwrites each of its characters with '\0' in place; for "abc"
            // all three chars become '\0' and the length stays 3.
            fixed (char* ptext = text)
            {
                for (var ptr = ptext; ptr < ptext + text.Length; ptr++)
                {
                    ptr[0] = '\0';
                }
            }
        }

        private void UpdateTextBox()
        {
            // The plain password is copied in only while the text box is shown; when it is hidden
            // its text is cleared, so revealed text does not stay in the control.
            if (TextBox?.IsVisible == true)
            {
                TextBox.Text = passwordBox.Password;
            }
            else
            {
                TextBox?.Clear();
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // When the password is always visible, move the focus to the text box.
            if (PasswordRevealMode == PasswordRevealMode.Visible && TextBox != null && e.OriginalSource == passwordBox)
            {
                TextBox.Focus();
                e.Handled = true;
            }

            isFocused = true;
            UpdateVisualState();
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            isFocused = false;
            UpdateVisualState();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var securePassword = passwordBox.SecurePassword;
            var hasPassword = securePassword.Length > 0;
            // The placeholder shows only while the secure password is empty.
            SetPlaceholderTextVisibility(passwordBox, hasPassword ? Visibility.Collapsed : Visibility.Visible);

            UpdateTextBox();
            UpdateVisualState();

            // The flag makes the write-back one-way; without it, setting Password would call
            // SetSecurePassword on the box while it is still handling the same change.
            IsPasswordChanging = true;
            var previousPassword = GetPassword(passwordBox);
            SetPassword(passwordBox, securePassword);
            IsPasswordChanging = false;
            if (previousPassword != null && previousPassword == ownedPassword)
            {
                previousPassword.Dispose();
            }
            ownedPassword = securePassword;
        }

        private void OnTextBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateTextBox();
        }

        private void UpdateVisualState(Boolean useTransitions = true)
        {
            var isRevealButtonVisible = false;

            // The button shows only in Peek mode, while the box has focus and the password is not
            // empty; Hidden and Visible always collapse it.
            if (passwordBox.IsFocused)
            {
                switch (PasswordRevealMode)
                {
                    case PasswordRevealMode.Peek:
                        isRevealButtonVisible = isFocused && passwordBox.SecurePassword.Length > 0;
                        break;
                    case PasswordRevealMode.Hidden:
                    case PasswordRevealMode.Visible:
                        // The reveal button is not shown when PasswordRevealMode is
                        // either Hidden or Visible.
                        break;
                }
            }

            VisualStateManager.GoToState(passwordBox, isRevealButtonVisible ? ButtonVisibleState : ButtonCollapsedState, useTransitions);
        }
    }
}

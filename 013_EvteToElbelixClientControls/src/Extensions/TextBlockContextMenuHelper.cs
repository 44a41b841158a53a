/*
 * Adds an optional "copy text" item to a TextBlock's context menu, driven by two attached
 * properties. Copy turns the item on or off, and CopyHeader gives its caption; changing the
 * caption removes the item and adds it again. Each item is found by the single shared copy command
 * it uses, and its parameter is bound to the block's Text, so the text copied is the one shown at
 * the moment of the click.
 */
using Prism.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Adds a context menu item to a TextBlock that copies its text to the clipboard.
    /// </summary>
    public class TextBlockContextMenuHelper
    {
        public static readonly DependencyProperty CopyProperty = DependencyProperty.RegisterAttached(
            "Copy", typeof(bool), typeof(TextBlockContextMenuHelper), new PropertyMetadata(false, OnCopyChanged));

        public static readonly DependencyProperty CopyHeaderProperty = DependencyProperty.RegisterAttached(
            "CopyHeader", typeof(string), typeof(TextBlockContextMenuHelper), new PropertyMetadata(string.Empty, OnCopyHeaderChanged));

        public static bool GetCopy(DependencyObject dp)
        {
            return (bool)dp.GetValue(CopyProperty);
        }

        public static void SetCopy(DependencyObject dp, bool value)
        {
            dp.SetValue(CopyProperty, value);
        }

        public static string GetCopyHeader(DependencyObject dp)
        {
            return (string)dp.GetValue(CopyHeaderProperty);
        }

        public static void SetCopyHeader(DependencyObject dp, string value)
        {
            dp.SetValue(CopyHeaderProperty, value);
        }

        private static void OnCopyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBlock textBlock)
            {
                return;
            }

            // Removing before adding keeps at most one copy item in the menu.
            if ((bool)e.OldValue)
            {
                RemoveCopyContextMenuItem(textBlock);
            }

            if ((bool)e.NewValue)
            {
                // With the default empty header nothing is added yet; the item appears once a
                // header is set, through OnCopyHeaderChanged.
                SetCopyContextMenuItem(textBlock, GetCopyHeader(d));
            }
        }

        private static void OnCopyHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not TextBlock textBlock)
            {
                return;
            }

            if (GetCopy(d))
            {
                RemoveCopyContextMenuItem(textBlock);
                SetCopyContextMenuItem(textBlock, (string)e.NewValue);
            }
        }

        private static void SetCopyContextMenuItem(TextBlock textBlock, string header)
        {
            // A null or empty header adds no item, so setting the header to empty removes the
            // item.
            if (textBlock == null || string.IsNullOrEmpty(header))
            {
                return;
            }

            var menuItem = new MenuItem
            {
                Header = header,
                Command = copyCommand
            };
            var binding = new Binding("Text")
            {
                Source = textBlock
            };
            menuItem.SetBinding(MenuItem.CommandParameterProperty, binding);

            // A menu the block already has is reused, and its other items are kept.
            if (textBlock.ContextMenu == null)
            {
                textBlock.ContextMenu = new ContextMenu();
            }

            textBlock.ContextMenu.Items.Add(menuItem);
        }

        private static void RemoveCopyContextMenuItem(TextBlock textBlock)
        {
            if (textBlock?.ContextMenu == null)
            {
                return;
            }

            foreach (var item in textBlock.ContextMenu.Items)
            {
                // The shared command instance identifies the copy item; the loop stops after
                // removing it because changing the collection while enumerating it would throw.
                if (item is MenuItem { Command: var command } && command == copyCommand)
                {
                    textBlock.ContextMenu.Items.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Shared by every copy item; null or empty text copies nothing, and clipboard failures are
        /// ignored.
        /// </summary>
        private static ICommand copyCommand = new DelegateCommand<string>(content =>
        {
            if (!string.IsNullOrEmpty(content))
            {
                try
                {
                    Clipboard.SetDataObject(content);
                }
                catch
                {
                    // Clipboard.SetDataObject may throw an exception in some cases,
                    // such as when the clipboard is in use by another process.
                }
            }
        });
    }
}

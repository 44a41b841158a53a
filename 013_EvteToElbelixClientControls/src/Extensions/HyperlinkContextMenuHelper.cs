/*
 * Adds a copy-link item to a Hyperlink's context menu, driven by two attached properties. CopyUri
 * switches the item on or off, and CopyHeader supplies its text; no item exists while the header
 * is empty. The item's command parameter is bound to the hyperlink's NavigateUri, and its command
 * puts the URI's OriginalString on the clipboard. Removal finds the item by comparing against the
 * one shared command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class HyperlinkContextMenuHelper
{
    public static readonly DependencyProperty CopyUriProperty = DependencyProperty.RegisterAttached("CopyUri", typeof(bool), typeof(HyperlinkContextMenuHelper), new PropertyMetadata(false, OnCopyUriChanged));
    public static readonly DependencyProperty CopyHeaderProperty = DependencyProperty.RegisterAttached("CopyHeader", typeof(string), typeof(HyperlinkContextMenuHelper), new PropertyMetadata(string.Empty, OnCopyHeaderChanged));

    /// <summary>
    /// A single static command is shared by every menu item this class creates;
    /// RemoveCopyContextMenuItem identifies items through this reference. Clipboard errors are
    /// swallowed, so a failed copy passes silently.
    /// </summary>
    private static ICommand copyCommand = new Prism.Commands.DelegateCommand<Uri>((Uri content) =>
    {
        if (content != null)
        {
            try
            {
                Clipboard.SetDataObject(content.OriginalString);
            }
            catch
            {
            }
        }
    });

    public static bool GetCopyUri(DependencyObject dp)
    {
        return (bool)dp.GetValue(CopyUriProperty);
    }

    public static void SetCopyUri(DependencyObject dp, bool value)
    {
        dp.SetValue(CopyUriProperty, value);
    }

    public static string GetCopyHeader(DependencyObject dp)
    {
        return (string)dp.GetValue(CopyHeaderProperty);
    }

    public static void SetCopyHeader(DependencyObject dp, string value)
    {
        dp.SetValue(CopyHeaderProperty, value);
    }

    private static void OnCopyUriChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Hyperlink hyperlink)
        {
            return;
        }

        if ((bool)e.OldValue)
        {
            RemoveCopyContextMenuItem(hyperlink);
        }

        if ((bool)e.NewValue)
        {
            // If CopyUri is set while the header is still its empty default, no item is added yet;
            // the later header change adds it through OnCopyHeaderChanged. The order of the two
            // properties in XAML therefore does not matter.
            SetCopyContextMenuItem(hyperlink, GetCopyHeader(d));
        }
    }

    private static void OnCopyHeaderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Hyperlink hyperlink)
        {
            return;
        }

        if (GetCopyUri(d))
        {
            // Each header change replaces the previous item with a new one.
            RemoveCopyContextMenuItem(hyperlink);
            SetCopyContextMenuItem(hyperlink, (string)e.NewValue);
        }
    }

    private static void SetCopyContextMenuItem(Hyperlink hyperlink, string header)
    {
        // An empty header means no item, so turning CopyUri on alone shows nothing.
        if (hyperlink == null || string.IsNullOrEmpty(header))
        {
            return;
        }

        var menuItem = new MenuItem()
        {
            Header = header,
            Command = copyCommand,
        };
        // Binding, rather than copying the value, lets a later NavigateUri change reach the
        // command parameter.
        Binding binding = new Binding()
        {
            Source = hyperlink,
            Path = new PropertyPath("NavigateUri")
        };
        menuItem.SetBinding(MenuItem.CommandParameterProperty, binding);

        // An existing menu is kept, and the copy item is appended after its items.
        if (hyperlink.ContextMenu == null)
        {
            hyperlink.ContextMenu = new ContextMenu();
        }

        hyperlink.ContextMenu.Items.Add(menuItem);
    }

    private static void RemoveCopyContextMenuItem(Hyperlink hyperlink)
    {
        if (hyperlink?.ContextMenu == null)
        {
            return;
        }

        foreach (var item in hyperlink.ContextMenu.Items)
        {
            // Only the first item with the shared command is removed, and break stops the
            // enumeration before the changed collection is read again.
            if ((item as MenuItem)?.Command == copyCommand)
            {
                hyperlink.ContextMenu.Items.Remove(item);
                break;
            }
        }
    }
}

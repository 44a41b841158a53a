/*
 * Keeps a ListBox's SelectedItems and a bound IList in step in both directions, and runs an
 * optional command after the user changes the selection. Two private per-listbox flags record
 * which side is writing. Each side's handler skips the changes it caused, which stops the two
 * sides from echoing each other in a loop. Replacing the bound list unhooks the old list's handler
 * and hooks the new one if it raises change notifications. It then rebuilds the selection from the
 * new list's contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class ListBoxHelper
{
    /// <summary>
    /// The bound list must be writable, because user selection changes Add to it and Remove from
    /// it.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(ListBoxHelper), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));
    public static readonly DependencyProperty SelectionCommandProprtey = DependencyProperty.RegisterAttached("SelectionCommand", typeof(ICommand), typeof(ListBoxHelper), new FrameworkPropertyMetadata(null));
    private static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached("SelectionChanged", typeof(bool), typeof(ListBoxHelper));
    private static readonly DependencyProperty CollectionChangedProperty = DependencyProperty.RegisterAttached("CollectionChanged", typeof(bool), typeof(ListBoxHelper));
    private static readonly DependencyProperty CollectionHandlerProperty = DependencyProperty.RegisterAttached("CollectionHandler", typeof(NotifyCollectionChangedEventHandler), typeof(ListBoxHelper));

    public static IList GetSelectedItems(DependencyObject d)
    {
        return (IList)d.GetValue(SelectedItemsProperty);
    }

    public static void SetSelectedItems(DependencyObject d, IList value)
    {
        d.SetValue(SelectedItemsProperty, value);
    }

    public static ICommand GetSelectionCommand(DependencyObject d)
    {
        return (ICommand)d.GetValue(SelectionCommandProprtey);
    }

    public static void SetSelectionCommand(DependencyObject d, ICommand value)
    {
        d.SetValue(SelectionCommandProprtey, value);
    }

    private static bool GetSelectionChanged(DependencyObject dp)
    {
        return (bool)dp.GetValue(SelectionChangedProperty);
    }

    private static void SetSelectionChanged(DependencyObject dp, bool value)
    {
        dp.SetValue(SelectionChangedProperty, value);
    }

    private static bool GetCollectionChanged(DependencyObject dp)
    {
        return (bool)dp.GetValue(CollectionChangedProperty);
    }

    private static void SetCollectionChanged(DependencyObject dp, bool value)
    {
        dp.SetValue(CollectionChangedProperty, value);
    }

    private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The cast throws if the property is attached to anything other than a ListBox.
        var listbox = (ListBox)d;

        if (e.OldValue is INotifyCollectionChanged oldNotify && d.GetValue(CollectionHandlerProperty) is NotifyCollectionChangedEventHandler oldHandler)
        {
            oldNotify.CollectionChanged -= oldHandler;
        }

        d.SetValue(CollectionHandlerProperty, null);
        if (e.NewValue is INotifyCollectionChanged notify)
        {
            // Handler is stored per listbox so it is removed when the bound list is replaced.
            var handler = new NotifyCollectionChangedEventHandler((s, args) =>
            {
                // The change was made by OnListBoxSelectionChanged writing into the list, so it is
                // already reflected in the selection.
                if (GetSelectionChanged(d))
                {
                    return;
                }

                // This flag makes OnListBoxSelectionChanged ignore the selection events raised by
                // the edits below.
                SetCollectionChanged(d, true);
                // Reset carries no old items, so the whole selection is cleared; list.Clear() on
                // an ObservableCollection raises Reset.
                if (args.Action == NotifyCollectionChangedAction.Reset)
                {
                    listbox.SelectedItems.Clear();
                }
                else
                {
                    // Removals run before additions, so a Replace or Move that removes and re-adds
                    // the same item leaves it selected.
                    foreach (var item in args.OldItems.OrEmpty())
                    {
                        listbox.SelectedItems.Remove(item);
                    }

                    foreach (var item in args.NewItems.OrEmpty())
                    {
                        listbox.SelectedItems.Add(item);
                    }
                }

                SetCollectionChanged(d, false);
            });
            notify.CollectionChanged += handler;
            d.SetValue(CollectionHandlerProperty, handler);
        }

        // Removing the handler before adding it again keeps exactly one subscription however often
        // the bound list is replaced.
        listbox.SelectionChanged -= OnListBoxSelectionChanged;
        SetCollectionChanged(d, true);
        listbox.SelectedItems.Clear();
        // A null value, or one that is not an IList, leaves the selection empty.
        if (e.NewValue is IList list)
        {
            foreach (var item in list.OrEmpty())
            {
                listbox.SelectedItems.Add(item);
            }
        }

        SetCollectionChanged(d, false);
        listbox.SelectionChanged += OnListBoxSelectionChanged;
    }

    private static void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var listbox = (ListBox)sender;

        // Selection changes produced by the collection handler or by rebuilding the selection are
        // skipped, as are all changes while ItemsSource is null.
        if (GetCollectionChanged(listbox) || listbox.ItemsSource == null)
        {
            return;
        }

        // With no bound list, the list edits are skipped but the command still runs.
        var selected = GetSelectedItems(listbox);
        SetSelectionChanged(listbox, true);
        foreach (var item in e.RemovedItems.OrEmpty())
        {
            selected?.Remove(item);
        }

        foreach (var item in e.AddedItems.OrEmpty())
        {
            selected?.Add(item);
        }

        SetSelectionChanged(listbox, false);

        // The command receives the ListBox itself as its parameter and runs without a CanExecute
        // check.
        GetSelectionCommand(listbox)?.Execute(listbox);
    }
}

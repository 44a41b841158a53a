/*
 * Keeps a list box's multiple selection and a bound list in step in both directions, and runs an
 * optional command after each selection change made in the list box. Setting the attached
 * SelectedItems list copies its contents into the selection; if the list raises change
 * notifications, its later adds, removes and resets are mirrored into the selection. Selection
 * changes from the list box are written back to the list. Two attached flags, one per direction,
 * are raised while one side is being written, so the echo from the other side is ignored and no
 * loop forms.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class ListBoxHelper
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(ListBoxHelper), new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        public static IList? GetSelectedItems(DependencyObject d)
        {
            return (IList?)d.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject d, IList value)
        {
            d.SetValue(SelectedItemsProperty, value);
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

        /// <summary>
        /// True while the bound list is being updated from the list box; the collection handler
        /// skips its work then.
        /// </summary>
        private static readonly DependencyProperty SelectionChangedProperty =
            DependencyProperty.RegisterAttached("SelectionChanged", typeof(bool), typeof(ListBoxHelper));

        /// <summary>
        /// True while the selection is being updated from the bound list; the selection handler
        /// skips its work then.
        /// </summary>
        private static readonly DependencyProperty CollectionChangedProperty =
            DependencyProperty.RegisterAttached("CollectionChanged", typeof(bool), typeof(ListBoxHelper));

        /// <summary>
        /// The collection handler attached to the current bound list.
        /// </summary>
        private static readonly DependencyProperty CollectionHandlerProperty =
            DependencyProperty.RegisterAttached("CollectionHandler", typeof(NotifyCollectionChangedEventHandler), typeof(ListBoxHelper));

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listbox = (ListBox)d;

            if (e.OldValue is INotifyCollectionChanged oldObservable && d.GetValue(CollectionHandlerProperty) is NotifyCollectionChangedEventHandler oldHandler)
            {
                oldObservable.CollectionChanged -= oldHandler;
            }

            if (e.NewValue is INotifyCollectionChanged observable)
            {
                // Mirrors later changes of this list into the selection; for a Replace, the old
                // items are deselected before the new ones are selected.
                NotifyCollectionChangedEventHandler handler = (_, arg) =>
                {
                    if (GetSelectionChanged(d))
                    {
                        return;
                    }

                    SetCollectionChanged(d, true);

                    if (arg.Action == NotifyCollectionChangedAction.Reset)
                    {
                        listbox.SelectedItems.Clear();
                    }
                    else
                    {
                        foreach (var item in arg.OldItems.OrEmpty())
                        {
                            listbox.SelectedItems.Remove(item);
                        }

                        foreach (var item in arg.NewItems.OrEmpty())
                        {
                            listbox.SelectedItems.Add(item);
                        }
                    }

                    SetCollectionChanged(d, false);
                };
                observable.CollectionChanged += handler;
                d.SetValue(CollectionHandlerProperty, handler);
            }

            // Detaching first keeps a single selection handler when the property is set again,
            // since removing a handler that isn't attached does nothing.
            listbox.SelectionChanged -= OnListBoxSelectionChanged;
            SetCollectionChanged(d, true);
            // The selection is rebuilt from scratch, so a new list [A, B] leaves exactly A and B
            // selected, whatever was selected before.
            listbox.SelectedItems.Clear();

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
            var listBox = (ListBox)sender;
            if (GetCollectionChanged(listBox))
            {
                return;
            }

            var selectedItems = GetSelectedItems(listBox);
            SetSelectionChanged(listBox, true);

            // Removals go before additions; a click on B while only A is selected gives
            // RemovedItems [A] and AddedItems [B], turning the bound list [A] into [B].
            foreach (var item in e.RemovedItems.OrEmpty())
            {
                selectedItems?.Remove(item);
            }

            foreach (var item in e.AddedItems.OrEmpty())
            {
                selectedItems?.Add(item);
            }

            SetSelectionChanged(listBox, false);

            // Runs after the bound list is up to date, with the list box as the parameter; changes
            // pushed from the bound list never reach here because of the flag.
            GetSelectionCommand(listBox)?.Execute(listBox);
        }

        public static readonly DependencyProperty SelectionCommandProprtey =
            DependencyProperty.RegisterAttached("SelectionCommand", typeof(ICommand), typeof(ListBoxHelper), new FrameworkPropertyMetadata(null));

        public static ICommand? GetSelectionCommand(DependencyObject d)
        {
            return (ICommand?)d.GetValue(SelectionCommandProprtey);
        }

        public static void SetSelectionCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(SelectionCommandProprtey, value);
        }
    }
}

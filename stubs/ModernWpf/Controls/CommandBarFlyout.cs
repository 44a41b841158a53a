// Stands in for the unserved ModernWpf library, written from this project's callers only.
//
// The project subclasses CommandBarFlyout and reaches some of its non-public members by name
// through reflection; those names and shapes are kept exactly:
//   - private instance fields m_commandBar (CommandBarFlyoutCommandBar) and
//     m_secondaryButtonClickRevokerByElementMap (IDictionary keyed by ICommandBarElement);
//   - private static RevokeAndRemove(IDictionary, ICommandBarElement) and RevokeAndClear(IDictionary);
//   - ModernWpf.Controls.RoutedEventHandlerRevoker, public ctor (UIElement, RoutedEvent, Delegate);
//   - ModernWpf.Controls.SharedHelpers, non-public static generic ForwardCollectionChange<T>;
//   - CommandBarFlyoutCommandBar.SetOwningFlyout(CommandBarFlyout), non-public.
// CommandBarFlyout's own behaviour goes through the same members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using ModernWpf.Controls.Primitives;

namespace ModernWpf.Controls
{
    /// <summary>
    /// A flyout that shows its commands in a CommandBarFlyoutCommandBar: PrimaryCommands in a row,
    /// SecondaryCommands in a list below. The commands are copied into the bar when the presenter is
    /// made, and later changes are forwarded. Clicking a secondary AppBarButton (one without a
    /// flyout of its own) or AppBarToggleButton hides the flyout.
    /// </summary>
    [ContentProperty(nameof(PrimaryCommands))]
    public class CommandBarFlyout : FlyoutBase
    {
        private CommandBarFlyoutCommandBar m_commandBar;

        private readonly IDictionary m_secondaryButtonClickRevokerByElementMap =
            new Dictionary<ICommandBarElement, RoutedEventHandlerRevoker>();

        public CommandBarFlyout()
        {
            PrimaryCommands = new ObservableCollection<ICommandBarElement>();
            SecondaryCommands = new ObservableCollection<ICommandBarElement>();
            PrimaryCommands.CollectionChanged += OnPrimaryCommandsChanged;
            SecondaryCommands.CollectionChanged += OnSecondaryCommandsChanged;
        }

        public ObservableCollection<ICommandBarElement> PrimaryCommands { get; }

        public ObservableCollection<ICommandBarElement> SecondaryCommands { get; }

        protected override Control CreatePresenter()
        {
            var commandBar = new CommandBarFlyoutCommandBar();
            commandBar.SetOwningFlyout(this);

            foreach (var element in PrimaryCommands)
            {
                commandBar.PrimaryCommands.Add(element);
            }
            foreach (var element in SecondaryCommands)
            {
                commandBar.SecondaryCommands.Add(element);
            }

            m_commandBar = commandBar;
            HookAllSecondaryCommands();

            // The bar draws its own chrome, so the presenter is a bare container.
            return new FlyoutPresenter
            {
                Background = null,
                BorderBrush = null,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                Content = commandBar,
            };
        }

        private void OnPrimaryCommandsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (m_commandBar != null)
            {
                SharedHelpers.ForwardCollectionChange(PrimaryCommands, m_commandBar.PrimaryCommands, args);
            }
        }

        private void OnSecondaryCommandsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (m_commandBar == null)
            {
                return;
            }

            SharedHelpers.ForwardCollectionChange(SecondaryCommands, m_commandBar.SecondaryCommands, args);

            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                HookAllSecondaryCommands();
                return;
            }
            if (args.OldItems != null)
            {
                foreach (ICommandBarElement element in args.OldItems)
                {
                    RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, element);
                }
            }
            if (args.NewItems != null)
            {
                foreach (ICommandBarElement element in args.NewItems)
                {
                    HookSecondaryCommand(element);
                }
            }
        }

        private void HookAllSecondaryCommands()
        {
            RevokeAndClear(m_secondaryButtonClickRevokerByElementMap);
            foreach (var element in SecondaryCommands)
            {
                HookSecondaryCommand(element);
            }
        }

        private void HookSecondaryCommand(ICommandBarElement element)
        {
            RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, element);
            if ((element is AppBarButton button && button.Flyout == null) || element is AppBarToggleButton)
            {
                m_secondaryButtonClickRevokerByElementMap[element] = new RoutedEventHandlerRevoker(
                    (UIElement)element, ButtonBase.ClickEvent, new RoutedEventHandler(OnSecondaryCommandClick));
            }
        }

        private void OnSecondaryCommandClick(object sender, RoutedEventArgs e) => Hide();

        private static void RevokeAndRemove(IDictionary map, ICommandBarElement element)
        {
            if (element != null && map.Contains(element))
            {
                (map[element] as IDisposable)?.Dispose();
                map.Remove(element);
            }
        }

        private static void RevokeAndClear(IDictionary map)
        {
            foreach (DictionaryEntry entry in map)
            {
                (entry.Value as IDisposable)?.Dispose();
            }
            map.Clear();
        }
    }

    /// <summary>Adds a routed-event handler to an element; disposing it removes the handler again.</summary>
    internal sealed class RoutedEventHandlerRevoker : IDisposable
    {
        private UIElement source;
        private readonly RoutedEvent routedEvent;
        private readonly Delegate handler;

        public RoutedEventHandlerRevoker(UIElement source, RoutedEvent routedEvent, Delegate handler)
        {
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            this.routedEvent = routedEvent ?? throw new ArgumentNullException(nameof(routedEvent));
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
            source.AddHandler(routedEvent, handler);
        }

        public void Dispose()
        {
            source?.RemoveHandler(routedEvent, handler);
            source = null;
        }
    }

    internal static class SharedHelpers
    {
        /// <summary>
        /// Applies a change of source to destination, which is expected to mirror it. When the
        /// indices do not fit, destination is rebuilt as a copy of source.
        /// </summary>
        internal static void ForwardCollectionChange<T>(ObservableCollection<T> source, ObservableCollection<T> destination, NotifyCollectionChangedEventArgs args)
        {
            try
            {
                switch (args.Action)
                {
                    case NotifyCollectionChangedAction.Add when args.NewStartingIndex >= 0:
                        for (var i = 0; i < args.NewItems.Count; i++)
                        {
                            destination.Insert(args.NewStartingIndex + i, (T)args.NewItems[i]);
                        }
                        return;

                    case NotifyCollectionChangedAction.Remove when args.OldStartingIndex >= 0:
                        for (var i = 0; i < args.OldItems.Count; i++)
                        {
                            destination.RemoveAt(args.OldStartingIndex);
                        }
                        return;

                    case NotifyCollectionChangedAction.Replace when args.NewStartingIndex >= 0:
                        for (var i = 0; i < args.NewItems.Count; i++)
                        {
                            destination[args.NewStartingIndex + i] = (T)args.NewItems[i];
                        }
                        return;

                    case NotifyCollectionChangedAction.Move when args.OldStartingIndex >= 0 && args.NewStartingIndex >= 0 && args.NewItems.Count == 1:
                        destination.Move(args.OldStartingIndex, args.NewStartingIndex);
                        return;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Falls through to the full copy below.
            }

            destination.Clear();
            foreach (var item in source)
            {
                destination.Add(item);
            }
        }
    }
}

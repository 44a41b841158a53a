/*
 * Collects WPF helpers for attaching behaviors and commands to controls from XAML, plus a subclass
 * of the ModernWpf command bar flyout. AttachedBehavior is an attached property whose value, an
 * IAttachableBehavior such as AttachableBehavior<T>, is told when it is placed on or taken off an
 * element. CommandBarFlyout reaches private members of its ModernWpf base through reflection. It
 * takes over the change events of the secondary command collection, builds its own presenter
 * around a CommandBarFlyoutCommandBar, and writes that bar back into the base so base code sees
 * the same instance. CommandBarFlyoutHelper copies a flyout's open state into an attached IsOpen
 * property and runs a command when the flyout opens.
 */
using Microsoft.Xaml.Behaviors;
using ModernWpf.Automation.Peers;
using ModernWpf.Controls;
using ModernWpf.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Markup;
using System.ComponentModel;
using System.Windows;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System;
using System.Collections.Generic;
using System.Collections;

namespace EvteTo.Elbelix.Client.Controls.Extensions {
    /// <summary>
    /// Attached property host: placing a behavior on an element in XAML goes through
    /// OnBehaviorChanged, which pairs each attach with a detach of the previous value.
    /// </summary>
    public class AttachedBehavior : DependencyObject {
        /// <summary>
        /// Registered as IAttachableBehavior although the accessors take object, so SetValue
        /// rejects any other type with an ArgumentException. The default is null, so the first
        /// assignment has no old value to detach.
        /// </summary>
        public static readonly DependencyProperty BehaviorProperty =
            DependencyProperty.RegisterAttached("Behavior", typeof(IAttachableBehavior), typeof(AttachedBehavior), new FrameworkPropertyMetadata(null, OnBehaviorChanged));

        public static object GetBehavior(DependencyObject obj) {
            return obj.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(DependencyObject obj, object value) {
            obj.SetValue(BehaviorProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the stored value really changes, so assigning the same instance
        /// again does not re-attach it. In the designer nothing is attached or detached. The old
        /// value is detached before the new one is attached, so a behavior being replaced lets go
        /// of the element before its successor takes it. Setting null only detaches.
        /// </summary>
        public static void OnBehaviorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            if (sender is null || DesignerProperties.GetIsInDesignMode(sender)) {
                return;
            }

            (e.OldValue as IAttachableBehavior)?.OnDetach(sender);
            (e.NewValue as IAttachableBehavior)?.OnAttach(sender);
        }
    }

    /// <summary>
    /// Behavior whose attach and detach work is supplied as delegates. One instance keeps only the
    /// latest target in AssociatedObject, so it serves one element at a time.
    /// </summary>
    public class AttachableBehavior<T> : IAttachableBehavior where T : DependencyObject {
        public Action<T> AttachAction { private get; set; }
        public Action<T> DetachAction { private get; set; }
        public T AssociatedObject { get; private set; }
        /// <summary>
        /// The cast uses as, so a target that is not a T leaves AssociatedObject null, and
        /// AttachAction is still invoked, with null.
        /// </summary>
        public void OnAttach(DependencyObject target) {
            AssociatedObject = target as T;
            AttachAction?.Invoke(AssociatedObject);
        }

        /// <summary>
        /// Ignores the source argument and gives DetachAction the object stored at attach time,
        /// then clears it. Detaching before any attach passes null.
        /// </summary>
        public void OnDetach(DependencyObject source) {
            DetachAction?.Invoke(AssociatedObject);
            AssociatedObject = null;
        }

        /// <summary>
        /// Returns null when no object is associated or when the object is not a T1.
        /// </summary>
        public T1 GetAssociatedObject<T1>() where T1 : DependencyObject => AssociatedObject as T1;
    }

    /// <summary>
    /// Attached property that calls OnLiveRegionChanged on the element whenever its value changes.
    /// The value itself is never read, so any new value, null included, triggers the call.
    /// </summary>
    public class AutomationPropertiesHelper {
        public static readonly DependencyProperty LiveRegionProperty =
          DependencyProperty.RegisterAttached("LiveRegion",
                                              typeof(object),
                                              typeof(AutomationPropertiesHelper),
                                              new PropertyMetadata(null, OnLiveRegionChanged));

        public static object GetLiveRegion(DependencyObject dp) {
            return dp.GetValue(LiveRegionProperty);
        }

        public static void SetLiveRegion(DependencyObject dp, object value) {
            dp.SetValue(LiveRegionProperty, value);
        }

        /// <summary>
        /// Targets that are not a UIElement are ignored.
        /// </summary>
        private static void OnLiveRegionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var uiElement = d as UIElement;

            if (!(d is UIElement)) {
                return;
            }
            uiElement.OnLiveRegionChanged();
        }
    }

    public static class BindableBaseExtension {
        /// <summary>
        /// Lazy getter for backing fields: init runs only while the field is null, and its result
        /// is written back so later calls return it directly. If init returns null, it runs again
        /// on the next call. For a non-nullable value type T the null test is never true, so init
        /// never runs and the field is returned as it is.
        /// </summary>
        public static T GetPropertyWithInit<T>(ref T field, Func<T> init) {
            T ret = field;
            if (ret == null) {
                field = ret = init.Invoke();
            }
            return ret;
        }
    }

    /// <summary>
    /// Freezable subclass with a single Source dependency property, the usual form for holding a
    /// binding source in resources. Freezable requires CreateInstanceCore to return a new instance
    /// of the concrete type.
    /// </summary>
    public class BindingProxy : Freezable {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(object), typeof(BindingProxy));

        public static object GetSource(DependencyObject obj) => obj.GetValue(SourceProperty);
        public static void SetSource(DependencyObject obj, object value) => obj.SetValue(SourceProperty, value);
        public object Source {
            get => GetSource(this);
            set => SetSource(this, value);
        }
        protected override Freezable CreateInstanceCore() => new BindingProxy();
    }

    /// <summary>
    /// Children placed as XAML content go into PrimaryCommands.
    /// </summary>
    [ContentProperty(nameof(PrimaryCommands))]
    public class CommandBarFlyout : ModernWpf.Controls.CommandBarFlyout {
        private Type BaseType => GetType().BaseType;
        /// <summary>
        /// Internal ModernWpf types are looked up by name once and shared by all instances.
        /// CreateRoutedEventHandlerRevoker and ForwardCollectionChange depend on them.
        /// </summary>
        private static Type routedEventHandlerRevokerType = typeof(ModernWpf.Controls.CommandBarFlyout).Assembly.GetType("ModernWpf.Controls.RoutedEventHandlerRevoker");
        private static Type sharedHelpersType = typeof(ModernWpf.Controls.CommandBarFlyout).Assembly.GetType("ModernWpf.Controls.SharedHelpers");
        private CommandBarFlyoutCommandBar m_commandBar = null;
        /// <summary>
        /// Reads the base class's private m_commandBar on first use and caches it. The setter
        /// writes both the cache and the base field, so base code and this class see the same bar.
        /// </summary>
        private CommandBarFlyoutCommandBar CommandBar {
            get => m_commandBar ?? (m_commandBar = GetType().BaseType.GetField("m_commandBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this) as CommandBarFlyoutCommandBar);
            set {
                m_commandBar = value;
                GetType().BaseType.GetField("m_commandBar", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
            }
        }
        /// <summary>
        /// The same dictionary instance as the base class's revoker map, taken in the constructor,
        /// so entries added here are the ones the base's RevokeAndRemove and RevokeAndClear
        /// receive. Keys are command elements and values are objects from
        /// CreateRoutedEventHandlerRevoker.
        /// </summary>
        private IDictionary m_secondaryButtonClickRevokerByElementMap;

        public CommandBarFlyout() {
            // The map is read before the handler below is installed, because each branch of the
            // handler writes to it.
            m_secondaryButtonClickRevokerByElementMap = BaseType.GetField("m_secondaryButtonClickRevokerByElementMap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this) as IDictionary;

            //Clear original events and new events for my own use
            ClearEventHandler<ObservableCollection<ICommandBarElement>>(SecondaryCommands, nameof(SecondaryCommands.CollectionChanged));
            // Replacement handler. It does nothing until CreatePresenter has made a bar; commands
            // added before that reach the bar through CopyList there. After forwarding the change
            // to the bar, it keeps the revoker map in step, so each command that closes the flyout
            // on Click has one entry. Only the first item of NewItems or OldItems is handled.
            SecondaryCommands.CollectionChanged += (sender, args) => {
                var commandBar = this.CommandBar;
                if (commandBar != null) {
                    ForwardCollectionChange((ObservableCollection<ICommandBarElement>)sender, commandBar.SecondaryCommands, args);
                    // Hide on Click, so choosing a secondary command closes the flyout.
                    var defaultSecondary_OnClick = new RoutedEventHandler((_, _) => Hide());
                    switch (args.Action) {
                        case NotifyCollectionChangedAction.Add:
                            var secondary_add = (ICommandBarElement)args.NewItems[0];
                            var optionButton_add = secondary_add as AppBarButton;
                            var optionToggleButton_add = secondary_add as AppBarToggleButton;

                            // Explicit type is needed for compilation.
                            if (optionButton_add is not null && optionButton_add.Flyout is null) {
                                // A plain button gets the closing handler only when it has no
                                // flyout of its own. A toggle button always gets it.
                                m_secondaryButtonClickRevokerByElementMap[secondary_add] = CreateRoutedEventHandlerRevoker(
                                    optionButton_add,
                                    System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                                    defaultSecondary_OnClick);
                            } else if (optionToggleButton_add is not null) {
                                m_secondaryButtonClickRevokerByElementMap[secondary_add] = CreateRoutedEventHandlerRevoker(
                                    optionToggleButton_add,
                                    System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                                    defaultSecondary_OnClick);
                            }
                            break;

                        case NotifyCollectionChangedAction.Remove:
                            var secondary_remove = (ICommandBarElement)args.OldItems[0];
                            RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, secondary_remove);
                            break;

                        case NotifyCollectionChangedAction.Replace:
                            var secondary_replace_new = (ICommandBarElement)args.NewItems[0];
                            var secondary_replace_old = (ICommandBarElement)args.OldItems[0];

                            var optionButton_replace = secondary_replace_new as AppBarButton;
                            var optionToggleButton_replace = secondary_replace_new as AppBarToggleButton;

                            // The old item's entry goes through RevokeAndRemove first, so the
                            // replaced button's entry leaves the map.
                            RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, secondary_replace_old);

                            // Explicit type is needed for compilation.
                            if (optionButton_replace is not null && optionButton_replace.Flyout is null) {
                                m_secondaryButtonClickRevokerByElementMap[secondary_replace_new] = CreateRoutedEventHandlerRevoker(
                                    optionButton_replace,
                                    System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                                    defaultSecondary_OnClick);
                            } else if (optionToggleButton_replace is not null) {
                                // Any earlier entry for the new toggle button goes through
                                // RevokeAndRemove before the new revoker is stored under the same
                                // key.
                                RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, secondary_replace_new);
                                m_secondaryButtonClickRevokerByElementMap[secondary_replace_new] = CreateRoutedEventHandlerRevoker(
                                    optionToggleButton_replace,
                                    System.Windows.Controls.Primitives.ButtonBase.ClickEvent,
                                    defaultSecondary_OnClick);
                            } else {
                                // A new item of neither button kind ends up with no entry.
                                RevokeAndRemove(m_secondaryButtonClickRevokerByElementMap, secondary_replace_new);
                            }
                            break;

                        case NotifyCollectionChangedAction.Move:
                            // Item order isn't forwarded.
                            break;

                        // A reset can change any number of items at once, so the whole map is
                        // rebuilt from the current list.
                        case NotifyCollectionChangedAction.Reset:
                            SetSecondaryCommandsToCloseWhenExecuted();
                            break;
                    }
                }
            };
        }

        /// <summary>
        /// Called by the flyout framework to build the shown content. The bar is new on each call,
        /// so both command lists are copied into it and the closing handlers are built again.
        /// </summary>
        protected override Control CreatePresenter() {
            var commandBar = new CommandBarFlyoutCommandBar();
            // After the bar opens, ShowMode is put back to Standard with SetCurrentValue, which
            // leaves any binding on ShowMode in place.
            commandBar.Opened += (_, _) => this.SetCurrentValue(FlyoutBase.ShowModeProperty, FlyoutShowMode.Standard);

            //Copy both the primary and secondary commands from the flyout to the commandBar
            CopyList(PrimaryCommands, commandBar.PrimaryCommands);
            CopyList(SecondaryCommands, commandBar.SecondaryCommands);
            // Clears the revoker map and hooks each current secondary command, so no entries
            // remain from an earlier presenter.
            SetSecondaryCommandsToCloseWhenExecuted();

            // Presenter with its own background, border, padding, size limits, corner rounding and
            // shadow removed, so only the command bar's look shows.
            var presenter = new FlyoutPresenter() {
                Background = null,
                Foreground = null,
                BorderBrush = null,
                MinWidth = 0,
                MaxWidth = double.PositiveInfinity,
                MinHeight = 0,
                MaxHeight = double.PositiveInfinity,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(0),
                Content = commandBar,
                CornerRadius = new CornerRadius(0),
                IsDefaultShadowEnabled = false
            };
            // Links the bar back to this flyout through its non-public SetOwningFlyout. The bar is
            // then stored into the base field before the presenter is returned.
            SetOwningFlyout(commandBar, this);
            CommandBar = commandBar;
            return presenter;
        }

        /// <summary>
        /// Removes every handler of an event at once by reading the delegate kept in a field named
        /// like the event and removing it as a single unit. A field-like event keeps such a field.
        /// When the field holds null, nothing is removed.
        /// </summary>
        private static void ClearEventHandler<T>(T target, string eventName) {
            const BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            EventInfo eventInfo = typeof(T).GetEvent(eventName, bindingFlags);
            var fieldInfo = typeof(T).GetField(eventName, bindingFlags);
            if (fieldInfo.GetValue(target) is Delegate multiCast) {
                eventInfo.RemoveEventHandler(target, multiCast);
            }
        }

        private void SetSecondaryCommandsToCloseWhenExecuted() {
            RevokeAndClear(m_secondaryButtonClickRevokerByElementMap);

            var defaultSecondary_OnClick = new RoutedEventHandler((_, _) => Hide());
            for (int i = 0; i < SecondaryCommands.Count; ++i) {
                var secondary = SecondaryCommands[i];
                var optionButton = secondary as AppBarButton;
                var optionToggleButton = secondary as AppBarToggleButton;

                // Explicit type is needed for compilation.
                if (optionButton is not null && optionButton.Flyout is null) {
                    m_secondaryButtonClickRevokerByElementMap[secondary] = CreateRoutedEventHandlerRevoker(optionButton, System.Windows.Controls.Primitives.ButtonBase.ClickEvent, defaultSecondary_OnClick);
                } else if (optionToggleButton is not null) {
                    m_secondaryButtonClickRevokerByElementMap[secondary] = CreateRoutedEventHandlerRevoker(optionToggleButton, System.Windows.Controls.Primitives.ButtonBase.ClickEvent, defaultSecondary_OnClick);
                }
            }
        }
        internal void SetOwningFlyout(CommandBarFlyoutCommandBar commandBar, CommandBarFlyout owningFlyout) {
            commandBar.GetType().GetMethod("SetOwningFlyout", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(commandBar, new object[] { owningFlyout });
        }

        /// <summary>
        /// Calls the base class's private static RevokeAndRemove with the map and the element.
        /// RevokeAndClear below does the same with the map alone.
        /// </summary>
        private static void RevokeAndRemove(IDictionary map, ICommandBarElement element) {
            typeof(CommandBarFlyout).BaseType
           .GetMethod("RevokeAndRemove", BindingFlags.Static | BindingFlags.NonPublic)
           .Invoke(null, new object[] { map, element });
        }
        private static void RevokeAndClear(IDictionary map) {
            typeof(CommandBarFlyout).BaseType
           .GetMethod("RevokeAndClear", BindingFlags.Static | BindingFlags.NonPublic)
           .Invoke(null, new object[] { map });
        }

        /// <summary>
        /// Invokes ModernWpf's internal SharedHelpers.ForwardCollectionChange, made generic for T,
        /// to apply the change in source to destination.
        /// </summary>
        internal static void ForwardCollectionChange<T>(ObservableCollection<T> source, ObservableCollection<T> destination, NotifyCollectionChangedEventArgs args) {
            sharedHelpersType
              .GetMethod("ForwardCollectionChange", BindingFlags.Static | BindingFlags.NonPublic)
             .MakeGenericMethod(typeof(T))
             .Invoke(null, new object[] { source, destination, args });
        }

        /// <summary>
        /// Replaces the destination's contents with the source's items in order, so both lists hold
        /// the same element instances. An empty source leaves the destination empty.
        /// </summary>
        public static void CopyList<T>(IList<T> source, IList<T> destination) {
            destination.Clear();
            foreach (var i in source) {
                destination.Add(i);
            }
        }

        /// <summary>
        /// Constructs the internal revoker type from the source element, the routed event and the
        /// handler. The result is returned as object and kept only as a map value.
        /// </summary>
        public object CreateRoutedEventHandlerRevoker(UIElement source, RoutedEvent routedEvent, Delegate handler) {
            return Activator.CreateInstance(routedEventHandlerRevokerType, source, routedEvent, handler);
        }
    }

    /// <summary>
    /// Attached properties for ModernWpf flyouts: IsOpenNotification turns on copying of the open
    /// state into IsOpen, and OpeningCommand runs a command each time the flyout opens.
    /// </summary>
    public class CommandBarFlyoutHelper {
        public static readonly DependencyProperty OpeningCommandProperty =
            DependencyProperty.RegisterAttached("OpeningCommand", typeof(System.Windows.Input.ICommand), typeof(CommandBarFlyoutHelper), new PropertyMetadata(null, OnOpeningCommandChanged));

        public static readonly DependencyProperty IsOpenNotificationProperty =
            DependencyProperty.RegisterAttached("IsOpenNotification", typeof(bool), typeof(CommandBarFlyoutHelper), new PropertyMetadata(false, OnIsOpenNotificationChanged));

        /// <summary>
        /// Written by the flyout handlers below. It has no change callback, so setting it from
        /// outside does not open or close the flyout.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.RegisterAttached("IsOpen", typeof(bool), typeof(CommandBarFlyoutHelper), new PropertyMetadata(false));

        public static System.Windows.Input.ICommand GetOpeningCommand(DependencyObject dp) {
            return (System.Windows.Input.ICommand)dp.GetValue(OpeningCommandProperty);
        }

        public static void SetOpeningCommand(DependencyObject dp, System.Windows.Input.ICommand value) {
            dp.SetValue(OpeningCommandProperty, value);
        }

        public static bool GetIsOpen(DependencyObject dp) {
            return (bool)dp.GetValue(IsOpenProperty);
        }

        public static void SetIsOpen(DependencyObject dp, bool value) {
            dp.SetValue(IsOpenProperty, value);
        }

        public static bool GetIsOpenNotification(DependencyObject dp) {
            return (bool)dp.GetValue(IsOpenNotificationProperty);
        }

        public static void SetIsOpenNotification(DependencyObject dp, bool value) {
            dp.SetValue(IsOpenNotificationProperty, value);
        }

        /// <summary>
        /// Runs only on a real change of the flag, so setting true twice does not subscribe twice.
        /// </summary>
        private static void OnIsOpenNotificationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (!(d is FlyoutBase flyout)) {
                return;
            }

            // IsOpen becomes true on Opening, before the flyout is shown, and false only on
            // Closed.
            // The handlers are methods, so removing them detaches what was attached.
            if (GetIsOpenNotification(d)) {
                flyout.Opening += OnFlyoutOpening;
                flyout.Closed += OnFlyoutClosed;
            } else {
                flyout.Opening -= OnFlyoutOpening;
                flyout.Closed -= OnFlyoutClosed;
            }
        }

        /// <summary>
        /// The sender is the flyout itself, so IsOpen is set on the same element that carries
        /// IsOpenNotification.
        /// </summary>
        private static void OnFlyoutOpening(object sender, object e) => SetIsOpen((DependencyObject)sender, true);

        private static void OnFlyoutClosed(object sender, object e) => SetIsOpen((DependencyObject)sender, false);

        /// <summary>
        /// Only ModernWpf CommandBarFlyout targets are handled, whereas IsOpenNotification accepts
        /// any FlyoutBase.
        /// </summary>
        private static void OnOpeningCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (!(d is ModernWpf.Controls.CommandBarFlyout flyout)) {
                return;
            }

            // One handler runs whichever command is set now, so a replaced command stops firing.
            flyout.Opening -= ExecuteOpeningCommand;
            if (e.NewValue is System.Windows.Input.ICommand) {
                flyout.Opening += ExecuteOpeningCommand;
            }
        }

        /// <summary>
        /// Reads the command when the event fires and passes the flyout as the command parameter. A
        /// null command is skipped.
        /// </summary>
        private static void ExecuteOpeningCommand(object sender, object e) => GetOpeningCommand((DependencyObject)sender)?.Execute(sender);
    }
}

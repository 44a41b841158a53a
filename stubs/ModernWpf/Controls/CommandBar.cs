// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using ModernWpf.Controls.Primitives;

namespace ModernWpf.Controls
{
    /// <summary>Marks the elements that go into a command bar's PrimaryCommands or SecondaryCommands.</summary>
    public interface ICommandBarElement
    {
    }

    /// <summary>
    /// This stub's enum has only Auto and Collapsed, while ModernWpf also has a Visible value that
    /// keeps the overflow button shown.
    /// </summary>
    public enum CommandBarOverflowButtonVisibility
    {
        /// <summary>The overflow button shows while there are secondary commands.</summary>
        Auto,
        Collapsed
    }

    /// <summary>
    /// A row of primary commands with an overflow ("...") button that opens the secondary commands
    /// in a popup list. The overflow mark is a FontIconFallback named "EllipsisIcon" inside a Border.
    /// </summary>
    [ContentProperty(nameof(PrimaryCommands))]
    public class CommandBar : Control
    {
        internal const string PrimaryItemsPanelName = "PrimaryItemsPanel";
        internal const string SecondaryItemsPanelName = "SecondaryItemsPanel";
        private const string MoreButtonName = "MoreButton";
        private const string OverflowPopupName = "OverflowPopup";
        private const string EllipsisIconName = "EllipsisIcon";

        private static readonly Geometry EllipsisGeometry = CreateEllipsisGeometry();

        private static readonly ControlTemplate DefaultTemplate = Templates.Create(typeof(CommandBar),
            Templates.Chrome().Add(
                Templates.Element<DockPanel>().Add(
                    Templates.Element<Button>(MoreButtonName)
                        .Set(DockPanel.DockProperty, Dock.Right)
                        .Set(Control.PaddingProperty, new Thickness(0))
                        .Set(Control.BackgroundProperty, Brushes.Transparent)
                        .Set(Control.BorderThicknessProperty, new Thickness(0)),
                    Templates.Element<Popup>(OverflowPopupName)
                        .Set(DockPanel.DockProperty, Dock.Right),
                    Templates.Element<StackPanel>(PrimaryItemsPanelName)
                        .Set(StackPanel.OrientationProperty, Orientation.Horizontal))));

        public static readonly DependencyProperty OverflowButtonVisibilityProperty = DependencyProperty.Register(
            nameof(OverflowButtonVisibility), typeof(CommandBarOverflowButtonVisibility), typeof(CommandBar),
            new PropertyMetadata(CommandBarOverflowButtonVisibility.Auto, (d, _) => ((CommandBar)d).UpdateMoreButton()));

        private Panel primaryPanel;
        private Panel secondaryPanel;
        private ButtonBase moreButton;
        private Popup overflowPopup;

        static CommandBar()
        {
            // Its own style key, so no theme style of a WPF base class (with its own template) applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandBar), new FrameworkPropertyMetadata(typeof(CommandBar)));
            // The stub's default background is the fixed system control brush, whereas ModernWpf
            // takes the command bar's brushes from its light and dark theme resources.
            BackgroundProperty.OverrideMetadata(typeof(CommandBar), new FrameworkPropertyMetadata(SystemColors.ControlBrush));
            FocusableProperty.OverrideMetadata(typeof(CommandBar), new FrameworkPropertyMetadata(false));
        }

        public CommandBar()
        {
            PrimaryCommands = new ObservableCollection<ICommandBarElement>();
            SecondaryCommands = new ObservableCollection<ICommandBarElement>();
            PrimaryCommands.CollectionChanged += OnCommandsChanged;
            SecondaryCommands.CollectionChanged += OnCommandsChanged;
            Templates.ApplyDefault(this, DefaultTemplate);
        }

        public ObservableCollection<ICommandBarElement> PrimaryCommands { get; }

        public ObservableCollection<ICommandBarElement> SecondaryCommands { get; }

        public CommandBarOverflowButtonVisibility OverflowButtonVisibility
        {
            get => (CommandBarOverflowButtonVisibility)GetValue(OverflowButtonVisibilityProperty);
            set => SetValue(OverflowButtonVisibilityProperty, value);
        }

        public override void OnApplyTemplate()
        {
            if (moreButton != null)
            {
                moreButton.Click -= OnMoreButtonClick;
            }

            base.OnApplyTemplate();

            primaryPanel = GetTemplateChild(PrimaryItemsPanelName) as Panel;
            secondaryPanel = GetTemplateChild(SecondaryItemsPanelName) as Panel;
            moreButton = GetTemplateChild(MoreButtonName) as ButtonBase;
            overflowPopup = GetTemplateChild(OverflowPopupName) as Popup;

            if (overflowPopup != null)
            {
                secondaryPanel ??= new StackPanel();
                var list = new Border
                {
                    Background = SystemColors.MenuBrush,
                    BorderBrush = SystemColors.ActiveBorderBrush,
                    BorderThickness = new Thickness(1),
                    Padding = new Thickness(0, 4, 0, 4),
                    Child = secondaryPanel,
                };
                list.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnOverflowItemClick));
                overflowPopup.Child = list;
                overflowPopup.StaysOpen = false;
                overflowPopup.Placement = PlacementMode.Bottom;
                overflowPopup.PlacementTarget = moreButton;
                // While the list is open the button ignores the mouse, so the click that closes the
                // list does not reopen it.
                overflowPopup.Opened += (_, _) => { if (moreButton != null) moreButton.IsHitTestVisible = false; };
                overflowPopup.Closed += (_, _) => { if (moreButton != null) moreButton.IsHitTestVisible = true; };
            }

            if (moreButton is ContentControl more)
            {
                more.Content = new Border
                {
                    Padding = new Thickness(12, 8, 12, 8),
                    Background = Brushes.Transparent,
                    Child = new FontIconFallback { Name = EllipsisIconName, Data = EllipsisGeometry, Width = 16, Height = 16 },
                };
            }
            if (moreButton != null)
            {
                moreButton.Click += OnMoreButtonClick;
            }

            SyncPanels();
        }

        private static Geometry CreateEllipsisGeometry()
        {
            var group = new GeometryGroup();
            foreach (var x in new[] { 2.0, 8.0, 14.0 })
            {
                group.Children.Add(new EllipseGeometry(new Point(x, 8), 1.5, 1.5));
            }
            group.Freeze();
            return group;
        }

        private void OnCommandsChanged(object sender, NotifyCollectionChangedEventArgs e) => SyncPanels();

        private void SyncPanels()
        {
            Fill(primaryPanel, PrimaryCommands);
            Fill(secondaryPanel, SecondaryCommands);
            UpdateMoreButton();
        }

        /// <summary>Makes the panel hold exactly the given elements, taking them from any other panel.</summary>
        private static void Fill(Panel panel, IList<ICommandBarElement> items)
        {
            if (panel == null)
            {
                return;
            }

            panel.Children.Clear();
            foreach (var item in items)
            {
                if (item is UIElement element)
                {
                    if (VisualTreeHelper.GetParent(element) is Panel oldPanel && oldPanel != panel)
                    {
                        oldPanel.Children.Remove(element);
                    }
                    panel.Children.Add(element);
                }
            }
        }

        private void UpdateMoreButton()
        {
            if (moreButton == null)
            {
                return;
            }

            var visible = OverflowButtonVisibility == CommandBarOverflowButtonVisibility.Auto && SecondaryCommands.Count > 0;
            moreButton.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            if (!visible && overflowPopup != null)
            {
                overflowPopup.IsOpen = false;
            }
        }

        private void OnMoreButtonClick(object sender, RoutedEventArgs e)
        {
            if (overflowPopup != null)
            {
                overflowPopup.IsOpen = !overflowPopup.IsOpen;
            }
        }

        /// <summary>A command chosen from the overflow list closes it, unless it opens a flyout of its own.</summary>
        private void OnOverflowItemClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is AppBarButton button && button.Flyout != null)
            {
                return;
            }
            if (overflowPopup != null)
            {
                overflowPopup.IsOpen = false;
            }
        }
    }

    /// <summary>A command bar button; when it has a Flyout, clicking it opens the flyout below it.</summary>
    public class AppBarButton : Button, ICommandBarElement
    {
        public static readonly DependencyProperty FlyoutProperty = DependencyProperty.Register(
            nameof(Flyout), typeof(FlyoutBase), typeof(AppBarButton), new PropertyMetadata(null));

        public FlyoutBase Flyout
        {
            get => (FlyoutBase)GetValue(FlyoutProperty);
            set => SetValue(FlyoutProperty, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            Flyout?.ShowAt(this);
        }
    }

    /// <summary>
    /// This stub adds nothing to ToggleButton, whereas ModernWpf's AppBarToggleButton also carries
    /// command bar members such as Icon and Label.
    /// </summary>
    public class AppBarToggleButton : ToggleButton, ICommandBarElement
    {
    }
}

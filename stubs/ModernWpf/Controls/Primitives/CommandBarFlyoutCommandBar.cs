// Stands in for the unserved ModernWpf library, written from this project's callers only.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ModernWpf.Controls.Primitives
{
    /// <summary>
    /// The command bar inside a CommandBarFlyout: primary commands in a row with the secondary
    /// commands listed below them (no overflow button). Opened is raised each time the owning
    /// flyout (set with SetOwningFlyout) opens.
    /// </summary>
    public class CommandBarFlyoutCommandBar : CommandBar
    {
        private static readonly ControlTemplate DefaultTemplate = Templates.Create(typeof(CommandBarFlyoutCommandBar),
            Templates.Chrome().Add(
                Templates.Element<StackPanel>().Add(
                    Templates.Element<StackPanel>(PrimaryItemsPanelName)
                        .Set(StackPanel.OrientationProperty, Orientation.Horizontal),
                    Templates.Element<StackPanel>(SecondaryItemsPanelName))));

        private CommandBarFlyout owningFlyout;

        static CommandBarFlyoutCommandBar()
        {
            // Its own style key, so no theme style of a WPF base class (with its own template) applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommandBarFlyoutCommandBar), new FrameworkPropertyMetadata(typeof(CommandBarFlyoutCommandBar)));
            BackgroundProperty.OverrideMetadata(typeof(CommandBarFlyoutCommandBar), new FrameworkPropertyMetadata(SystemColors.MenuBrush));
            BorderBrushProperty.OverrideMetadata(typeof(CommandBarFlyoutCommandBar), new FrameworkPropertyMetadata(SystemColors.ActiveBorderBrush));
            BorderThicknessProperty.OverrideMetadata(typeof(CommandBarFlyoutCommandBar), new FrameworkPropertyMetadata(new Thickness(1)));
            PaddingProperty.OverrideMetadata(typeof(CommandBarFlyoutCommandBar), new FrameworkPropertyMetadata(new Thickness(4)));
        }

        public CommandBarFlyoutCommandBar()
        {
            // Replaces the CommandBar template that the base constructor applied.
            SetCurrentValue(TemplateProperty, DefaultTemplate);
        }

        public event EventHandler<object> Opened;

        internal void SetOwningFlyout(CommandBarFlyout owningFlyout)
        {
            if (this.owningFlyout != null)
            {
                this.owningFlyout.PopupOpened -= OnOwningFlyoutOpened;
            }

            this.owningFlyout = owningFlyout;

            if (owningFlyout != null)
            {
                owningFlyout.PopupOpened += OnOwningFlyoutOpened;
            }
        }

        private void OnOwningFlyoutOpened(object sender, EventArgs e) => Opened?.Invoke(this, null);
    }
}

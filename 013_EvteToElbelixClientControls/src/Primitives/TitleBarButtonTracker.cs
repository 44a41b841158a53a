/*
 * Tracks which TitleBarButton lies under the screen coordinates packed in a message's lParam, and
 * holds at most one button at a time. Hover switches the tracked button and moves the hover flag
 * with it. Press marks the tracked button only while the pointer is still on it. Click runs the
 * button's routed command only after such a press on the same button, and ClearTrackedButton
 * resets both flags and forgets the button.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Windows.Win32.Foundation;
using static EvteTo.Elbelix.Client.Controls.Extensions.VisualTreeUtility;
using static EvteTo.Elbelix.Client.NativeMethods.LPARAMExtensions;

namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal class TitleBarButtonTracker
    {
        private TitleBarButton trackedButton;

        public TitleBarButtonTracker(Window owner)
        {
            this.Owner = owner;
        }

        private Window Owner { get; }

        public void ClearTrackedButton()
        {
            if (trackedButton != null)
            {
                trackedButton.IsNCMouseOver = false;
                trackedButton.IsNCPressed = false;
                trackedButton = null;
            }
        }

        public bool ClickTrackedButton(LPARAM lParam)
        {
            // If the pointer reaches another button before the next hover, this returns false:
            // nothing runs and the pressed flag stays set.
            if (GetButtonUnderMouse(lParam) != trackedButton)
                return false;
            if (trackedButton == null)
                return false;
            if (!trackedButton.IsNCPressed)
                return false;
            trackedButton.IsNCPressed = false;

            // IsNCPressed is already cleared at this point, so a button whose command is null or
            // not a RoutedCommand returns false but still loses its pressed state.
            if (!(trackedButton.Command is RoutedCommand command))
                return false;
            command.Execute(trackedButton.CommandParameter, trackedButton);
            return true;
        }

        public bool HoverTrackedButton(LPARAM lParam)
        {
            var button = GetButtonUnderMouse(lParam);
            // Repeated moves over the same button, or over no button, change nothing and still
            // return true.
            if (button == trackedButton)
                return true;
            if (trackedButton != null)
            {
                trackedButton.IsNCMouseOver = false;
                trackedButton.IsNCPressed = false;
            }
            trackedButton = button;
            if (trackedButton != null)
            {
                trackedButton.IsNCMouseOver = true;
            }
            return true;
        }

        public bool PressTrackedButton(LPARAM lParam)
        {
            if (GetButtonUnderMouse(lParam) != trackedButton)
                return false;
            if (trackedButton == null)
                return false;
            trackedButton.IsNCPressed = true;
            return true;
        }

        private TitleBarButton GetButtonUnderMouse(LPARAM lParam)
        {
            // PointFromScreen throws when the window has no presentation source, so null is
            // returned instead.
            if (PresentationSource.FromVisual(Owner) == null)
                return null;
            var point = Owner.PointFromScreen(new Point(lParam.X(), lParam.Y()));
            // The hit can land on an element inside a button's template, so the search walks up to
            // the nearest enclosing TitleBarButton.
            return VisualTreeHelper.HitTest(Owner, point)?.VisualHit is Visual visual ? visual.FindAncestorOrSelf<TitleBarButton>() : null;
        }
    }
}

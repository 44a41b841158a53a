/*
 * Announces a change in an element to screen readers as a live-region event, and does so only for
 * visible elements.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Threading;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    public static class UIElementExtensions
    {
        public static void OnLiveRegionChanged(this UIElement @this)
        {
            if (@this?.IsVisible != true)
            {
                return;
            }

            // All code that batches values in AutomationProperty setter must be invoked on the UI thread.
            @this.Dispatcher.BeginInvoke(DispatcherPriority.Background, () =>
            {
                // Does no work when no automation client is listening.
                if (!AutomationPeer.ListenerExists(AutomationEvents.LiveRegionChanged))
                {
                    return;
                }

                // An element set to Off would not be announced, so it is raised to Polite first.
                if (AutomationProperties.GetLiveSetting(@this) == AutomationLiveSetting.Off)
                {
                    AutomationProperties.SetLiveSetting(@this, AutomationLiveSetting.Polite);
                }

                // Falls back to creating a peer when none exists yet; with no peer, no event is
                // raised.
                var automationPeer = UIElementAutomationPeer.FromElement(@this)
                    ?? UIElementAutomationPeer.CreatePeerForElement(@this);

                automationPeer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
            });
        }
    }
}

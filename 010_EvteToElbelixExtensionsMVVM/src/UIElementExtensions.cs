/*
 * Raises a live-region automation event for a visible element so screen readers announce its
 * changed content.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Threading;

namespace EvteTo.Elbelix.Extensions.MVVM
{
	public static class UIElementExtensions
	{
		public static void OnLiveRegionChanged(this UIElement @this)
		{
			if (@this == null || !@this.IsVisible)
			{
				return;
			}

			// Background priority defers the event until pending layout work has run.
			@this.Dispatcher.BeginInvoke(new Action(() =>
			{
				// Does nothing without listeners.
				if (AutomationPeer.ListenerExists(AutomationEvents.LiveRegionChanged))
				{
					if (AutomationProperties.GetLiveSetting(@this) == AutomationLiveSetting.Off)
					{
						// Off would stop clients announcing the change, so it becomes Polite.
						AutomationProperties.SetLiveSetting(@this, AutomationLiveSetting.Polite);
					}
					var peer = UIElementAutomationPeer.FromElement(@this) ?? UIElementAutomationPeer.CreatePeerForElement(@this);
					if (peer is null)
					{
						return;
					}
					peer.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
				}
			}), DispatcherPriority.Background);
		}
	}
}

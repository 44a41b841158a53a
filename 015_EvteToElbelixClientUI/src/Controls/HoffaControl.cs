using System.Windows;
using System.Windows.Automation.Peers;

namespace EvteTo.Elbelix.Client.UI.Controls
{
   /// <summary>
   /// An element that assistive tools announce with no control type name, through its own peer.
   /// </summary>
   internal class HoffaControl : UIElement
   {
      protected override AutomationPeer OnCreateAutomationPeer() => new HoffaControlAutomationPeer(this);
   }
}

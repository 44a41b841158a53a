/*
 * Supplies the UI automation peer for HoffaControl, which reports an empty localized control type
 * so that assistive tools announce no type name for it.
 */
using System.Windows.Automation.Peers;

namespace EvteTo.Elbelix.Client.UI.Controls
{
   internal class HoffaControlAutomationPeer : UIElementAutomationPeer
   {
      public HoffaControlAutomationPeer(HoffaControl control) : base(control) { }

      protected override string GetLocalizedControlTypeCore()
      {
         // Return blank to avoid "HoffaControl" being used for
         // accessibility purpose for the entire usage of the HoffaControl.
         return "";
      }
   }
}

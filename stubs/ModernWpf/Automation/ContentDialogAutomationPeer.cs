// Stands in for the unserved ModernWpf library, written from this project's callers only.
// The project only imports this namespace; ContentDialog uses this peer.
using System.Windows.Automation.Peers;
using ModernWpf.Controls;

namespace ModernWpf.Automation.Peers
{
    public class ContentDialogAutomationPeer : FrameworkElementAutomationPeer
    {
        public ContentDialogAutomationPeer(ContentDialog owner) : base(owner)
        {
        }

        protected override string GetClassNameCore() => nameof(ContentDialog);

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Pane;
    }
}

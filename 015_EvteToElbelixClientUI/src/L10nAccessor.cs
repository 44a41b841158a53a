/*
 * Exposes the UI project's localized resource strings through the IL10nAccessor contract: the
 * language name, the jump-list item description, and the captions for recent servers, desktops and
 * applications.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.UI.Properties;

namespace EvteTo.Elbelix.Client.UI
{
   public class L10nAccessor : IL10nAccessor
   {
      public string LanguageName => Resources.LanguageName_ISO639;

      public string JumpListItemDescriptionText => Resources.JumpListItemDesc_Text;

      public string JumpListRecentServersText => Resources.RecentServers_Text;

      public string JumpListRecentDesktopsText => Resources.RecentDesktops_Text;

      public string JumpListRecentApplicationsText => Resources.RecentApplications_Text;
   }
}

/*
 * Exposes read-only localized text: a language name and the labels shown in the jump list.
 */
namespace EvteTo.Elbelix.Client.Contracts
{
    public interface IL10nAccessor
    {
        string LanguageName { get; }

        // jump list
        string JumpListItemDescriptionText { get; }
        string JumpListRecentServersText { get; }
        string JumpListRecentDesktopsText { get; }
        string JumpListRecentApplicationsText { get; }
    }
}

/*
 * Fills an SDK folder-redirection setting with the removable-media flag and one redirection item
 * per shared directory path.
 */
using System.Collections.Generic;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixFolderRedirectionSettingExtensions
    {
        public static void Initialize(this ElbelixFolderRedirectionSetting setting,
            bool sharingAccessRemovable,
            IEnumerable<string> sharingDirectories)
        {
            setting.AllowAccessRemovable = sharingAccessRemovable;
            // Items are appended to the existing list, so a second call adds the same entries
            // again; an empty sequence leaves the list unchanged.
            foreach (var sharingDirectory in sharingDirectories)
            {
                setting.FolderRedirectionList.Add(new ElbelixFolderRedirectionItem(sharingDirectory));
            }
        }
    }
}

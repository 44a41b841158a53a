/*
 * Declares one method that applies a removable-access flag and a list of folders for drive
 * sharing.
 */
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.Remote.Services
{
    public interface IDriveSharingService
    {
        void UpdateDriveSharing(bool autoAccessRemovable, IList<string> sharingFolders);
    }
}

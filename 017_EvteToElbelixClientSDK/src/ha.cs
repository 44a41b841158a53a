using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK {
    /// <summary>This class encapsulates folder redirection</summary>
    public class ElbelixFolderRedirectionItem {
        private string sharingFrom;

        private bool allowAutoUnshare;
        /// <summary>Sets the	folder redirection to the given settings</summary>
        /// <param name="from">the full local path of the directory to be shared</param>
        public ElbelixFolderRedirectionItem(string from) {
            sharingFrom = null;
            allowAutoUnshare = false;
            sharingFrom = from;
        }
        /// <summary>Gets the full local path of the directory to be shared</summary>
        public string SharingFrom {
            get {
                return sharingFrom;
            }
        }
        /// <summary>Gets whether the remote desktop can automatically remove (unshare) the shared folder</summary>
        public bool AllowAutoUnshare {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return allowAutoUnshare;
            }
        }
    }

    /// <summary>This class encapsulates folder redirection settings</summary>
    public class ElbelixFolderRedirectionSetting {
        private bool allowAccessRemovable;
        private List<ElbelixFolderRedirectionItem> folderRedirectionList;
        /// <summary>Sets all the properties to their default values, false for booleans and an empty List</summary>
        public ElbelixFolderRedirectionSetting() {
            allowAccessRemovable = false;
            folderRedirectionList = new List<ElbelixFolderRedirectionItem>();
        }
        /// <summary>Gets or sets whether the remote desktop can access removable Windows space on the client system</summary>
        public bool AllowAccessRemovable {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                return allowAccessRemovable;
            }
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            set {
                allowAccessRemovable = value;
            }
        }
        /// <summary>Gets the local directories to be shared with the remote desktop</summary>
        public List<ElbelixFolderRedirectionItem> FolderRedirectionList {
            get {
                return folderRedirectionList;
            }
        }
    }
}

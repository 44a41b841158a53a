/*
 * Defines the client's application-wide preferences as get/set properties, plus a collection of
 * per-server sections. The server sections are read through Servers, looked up with FindServer,
 * obtained or created with LoadServer, and written back with SaveServer or dropped with
 * RemoveServer. Load and Save take no arguments, and Clone returns another IPreference.
 */
using System;
using System.Collections.Generic;

using System.Security;

namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    public interface IPreference
    {
        #region application preference
        ApplicationReconnectBehavior AppReconnectBehavior { get; set; }

        /// <summary>
        /// The monitor selection is a mutable List that can be replaced as a whole, or edited in
        /// place through the getter.
        /// </summary>
        List<int> AppSelectedMonitors { get; set; }

        bool AnonymousLoginEnabled { get; set; }

        bool AutoCheckForUpdate { get; set; }

        bool AutoUpdateMessagePopUp { get; set; }

        string SkippedVersion { get; set; }

        string GlobalDefaultServer { get; set; }

        bool DataSharingAllowed { get; set; }

        bool BlastAllowBlastCodec { get; set; }

        bool BlastAllowH264 { get; set; }

        bool BlastAllowH264YUV444 { get; set; }

        bool BlastAllowHEVC { get; set; }

        bool BlastAllowHEVCYUV444 { get; set; }

        bool BlastAllowHDR { get; set; }

        bool BlastAllowAV1 { get; set; }

        bool BlastThroughProxy { get; set; }

        bool BlastViaUDP { get; set; }

        bool DisableDisplayNetworkState { get; set; }

        bool DisableDisplayNetworkStateManually { get; set; }

        /// <summary>
        /// Being uint, the interval can never be negative. Its unit is not stated here.
        /// </summary>
        uint DisplayNetworkStateInterval { get; set; }

        CertificateVerifyMode CertificateVerification { get; set; }

        bool GeoSharingPrompt { get; set; }

        bool GeoSharingAllowed { get; set; }

        bool AzureActiveDirectoryLogin { get; set; }

        bool LoginAsCurrentUser { get; set; }

        /// <summary>
        /// Unlike LoginAsCurrentUser, this flag has only a getter, so callers can read it but
        /// cannot set it through this interface.
        /// </summary>
        bool LoginAsCurrentUserInitialized { get; }

        /// <summary>
        /// Servers is a read-only sequence of server preferences. Callers change the server set
        /// only through LoadServer, SaveServer and RemoveServer.
        /// </summary>
        IEnumerable<IServerPreference> Servers { get; }

        bool SharingPromptSuppressed { get; set; }

        bool SharingHomeDirectory { get; set; }

        bool SharingAccessRemovable { get; set; }

        bool WebrtcSharingAllowed { get; set; }

        bool IsWebRTCRedirectionEnabled { get; set; }

        bool WebrctSuppressSharingPrompt { get; set; }

        /// <summary>
        /// The directory list is exposed as IEnumerable, so callers replace it by assigning a new
        /// sequence rather than adding to it.
        /// </summary>
        IEnumerable<string> SharingDirectories { get; set; }

        bool IsSharingDirectoriesDirty { get; set; }

        bool SSLProxyAllowed { get; set; }

        /// <summary>
        /// This property is nullable, unlike CertificateVerification, so callers must handle a null
        /// value.
        /// </summary>
        ProtocolConnectionCertCheckMode? ProtocolCertCheckMode { get; set; }

        bool HideClientAfterLaunchSession { get; set; }

        /// <summary>
        /// The broker, desktop and application jump lists share the IJumpListItem type, and each is
        /// assigned as a whole sequence.
        /// </summary>
        IEnumerable<IJumpListItem> BrokerJumpList { get; set; }

        IEnumerable<IJumpListItem> DesktopJumpList { get; set; }

        IEnumerable<IJumpListItem> ApplicationJumpList { get; set; }

        Uri AutoConnectServer { get; set; }

        bool ScreenCapturePromptSuppressed { get; set; }

        bool ShowBluetoothIcon { get; set; }

        bool HideEntitlementFolderGuidePage { get; set; }
        #endregion

        /// <summary>
        /// Remove the specified server
        /// </summary>
        /// <param name="uri"></param>
        void RemoveServer(Uri uri);

        /// <summary>
        /// Find the server with specified DNS name
        /// </summary>
        /// <param name="uri"></param>
        /// <returns> null if not found</returns>
        IServerPreference FindServer(Uri uri);

        /// <summary>
        /// Find the server with search predicate
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns> null if not found</returns>
        IServerPreference FindServer(Func<IServerPreference, bool> predicate);

        /// <summary>
        /// find or create a server preference section
        /// </summary>
        /// <param name="uri"></param>
        IServerPreference LoadServer(Uri uri);

        /// <summary>
        /// SaveServer takes the same IServerPreference type that FindServer and LoadServer return.
        /// </summary>
        void SaveServer(IServerPreference server);

        void Load();

        void Save();

        /// <summary>
        /// Clone is typed as IPreference rather than object, so callers can use the copy without
        /// casting.
        /// </summary>
        IPreference Clone();
    }
}

/*
 * Every property without a setter is also without an initializer, so it reads its default: null
 * for strings, lists, SecureStrings and nullable values, false for plain bools. The caller fills
 * only the few settable properties after construction, and ClearSensitiveInfo wipes the one secret
 * those can hold.
 */
namespace EvteTo.Elbelix.Client.Models
{
    using System.Collections.Generic;
    using System.Security;
    using EvteTo.Elbelix.Client.Contracts;

    /// <summary>
    /// Launch preferences of a request that a partner application sent through the controller
    /// API: only the layout, protocols, SAML artifact, hide-after-launch and USB auto-connect are
    /// carried; everything else is left unset.
    /// </summary>
    public class ControllerApiPreference : IParametricPreference
    {
        /// <summary>
        /// Fixed to API whatever the request contains, so consumers can tell this source apart from
        /// other parametric types.
        /// </summary>
        public ParametricType ParametricType => ParametricType.API;
        /// <summary>
        /// IsStartup and IsShadowSession are non-nullable and never set, so they always read false;
        /// the nullable flags read null, meaning not specified.
        /// </summary>
        public bool IsStartup { get; }
        public string Error { get; }
        public ExitCode? ExitCode { get; }

        public string ServerURL { get; }
        public bool? Unattended { get; }
        public bool? UnauthenticatedAccess { get; }
        public bool? LoginAsCurrentUser { get; }
        public bool? AzureActiveDirectoryLogin { get; }
        public bool? LaunchMinimized { get; }
        public bool? NonInteractive { get; }
        public bool? InstallShortcutsThenQuit { get; }
        public bool? HideClientAfterLaunchSession { get; set; }

        public string Entitlement { get; }
        public string SessionGUID { get; }
        public RemoteProtocol? AppProtocol { get; set; }
        public RemoteProtocol? DesktopProtocol { get; set; }
        public DesktopLayout? DesktopLayout { get; set; }
        public DesktopSize? DesktopSize { get; }
        public IList<int> Monitors { get; }
        public ApplicationReconnectBehavior? AppReconnectBehavior { get; }

        public string SPID { get; }
        public string IDPUrl { get; }
        public string TitanVersion { get; }
        public string TitanBroker { get; }
        public SecureString RefreshToken { get; }
        public string DisplayName { get; }
        public SecureString Ota { get; }
        /// <summary>
        /// The only SecureString with a setter; RefreshToken, Ota, LaunchContext, Password and
        /// SmartCardPIN always read null here.
        /// </summary>
        public SecureString SAMLart { get; set; }
        public SecureString LaunchContext { get; }
        public string Ticket { get; }

        public string UnauthenticatedAccessAccount { get; }
        public string UserName { get; }
        public bool? LockUserName { get; }
        public SecureString Password { get; }
        public string DomainName { get; }
        public string ElbelixId { get; }
        public string Mid { get; }
        public string UsernameHint { get; }
        public SecureString SmartCardPIN { get; }
        public bool? SingleAutoConnect { get; }
        public bool? AutoConnectUsbOnStartup { get; set; }
        public bool? AutoConnectUsbOnInsert { get; set; }

        public string Url { get; }
        public string TokenUserName { get; }
        public IList<string> FilePaths { get; }
        public string AppCmdLine { get; }
        public string MachineName { get; }
        public bool IsShadowSession { get; }
        public bool? NoEvteToAddins { get; }

        /// <summary>
        /// The SAML artifact is the only secret this preference holds.
        /// </summary>
        public void ClearSensitiveInfo()
        {
            // Clear wipes the secure contents before the reference is dropped; the
            // null-conditional makes an unset artifact or a second call a no-op.
            SAMLart?.Clear();
            SAMLart = null;
        }
    }
}

/*
 * Payloads of IElbelixServer events. Each is copied out of the native struct that the event
 * callback receives, so handlers may keep it after the callback returns.
 */
using System.Collections.Generic;
using System.Security;
using evteto.elbelix.client;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>A partner application asks to launch one of the server's items (PartnerAppLaunchRequest).</summary>
    public class ElbelixLaunchRequest
    {
        public string launchItemId;
        public ElbelixDesktopLayout launchLayout;
        public ElbelixProtocol launchProtocol;
        public SecureString samlArtifact;

        internal unsafe ElbelixLaunchRequest(HzLaunchRequest* request)
        {
            // The native request names the item only; layout, protocol and SAML artifact stay
            // unset, so the launch uses the item's own settings.
            launchItemId = new ManagedString(request->EntitlementId).UTF8();
        }
    }

    /// <summary>The item is already running over another protocol (LaunchSwitchProtocol).</summary>
    public class ElbelixSwitchProtocolInfo
    {
        public string launchItemId;
        public ElbelixProtocol existingProtocol;

        internal unsafe ElbelixSwitchProtocolInfo(HzSwitchProtocolInfo* info)
        {
            launchItemId = new ElbelixEntitlement(info->Entitlement).Id;
            existingProtocol = (ElbelixProtocol) info->From;
        }
    }

    /// <summary>The launch will be retried after a timeout (LaunchRetry).</summary>
    public class ElbelixLaunchRetryInfo
    {
        public string launchItemId;
        public uint retryTimeoutSeconds;

        internal unsafe ElbelixLaunchRetryInfo(HzLaunchRetryInfo* info)
        {
            launchItemId = new ElbelixEntitlement(info->Entitlement).Id;
            retryTimeoutSeconds = (uint) info->RetryInterval;
        }
    }

    /// <summary>The broker session will time out soon (BrokerSessionTimeoutWarning).</summary>
    public class ElbelixBrokerSessionTimeoutWarning
    {
        public int warningTimeSeconds;
        public string warningMessage;

        internal unsafe ElbelixBrokerSessionTimeoutWarning(HzBrokerSessionTimeoutWarning* warning)
        {
            warningTimeSeconds = warning->SecondsRemaining;
            warningMessage = new ManagedString(warning->Message).UTF8();
        }
    }

    /// <summary>A locked TrueSSO session asks to be unlocked (SessionTrueSSOUnlock).</summary>
    public class ElbelixSessionTrueSSOUnlock
    {
        public string name;
        public string session;
        public System.Security.SecureString token;

        internal unsafe ElbelixSessionTrueSSOUnlock(HzSessionTrueSSOUnlock* unlock)
        {
            // The native unlock request names the session only; no user name or ticket comes
            // with it, so name stays null and the ticket empty.
            session = new ManagedString(unlock->SessionId).UTF8();
            token = new ProtectedString(null).op_Implicit();
        }
    }

    /// <summary>One application and the file extensions it opens (extension name -> display name).</summary>
    public class ElbelixAppExtension
    {
        public string ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        public Dictionary<string, string> Extensions { get; } = new Dictionary<string, string>();
    }

    /// <summary>File associations by application id (RegisterAppAssociations, AppAssociationRegistered).</summary>
    public class ElbelixAppExtensions : Dictionary<string, ElbelixAppExtension>
    {
        public ElbelixAppExtensions()
        {
        }

        /// <summary>Copies the associations the native block carries.</summary>
        internal unsafe ElbelixAppExtensions(NativeTypes.SizedBlock16AB* block)
        {
            if (block != null && HostTable.FromBlock(block)?.Owner is ElbelixAppExtensions source)
            {
                foreach (var pair in source)
                {
                    Add(pair.Key, pair.Value);
                }
            }
        }
    }
}

/*
 * Wraps a native server handle as a managed IElbelixServer. Status properties and commands each
 * pass the pointer from mServer to one NativeMethods call and convert the reply into a bool,
 * string, SecureString or enum. Native notifications come in through OnEventCallback, which maps
 * the event number and argument pointer to a typed payload and raises the matching ElbelixEventT
 * through the same public properties that subscribers use. Nearly every member ends with
 * GC.KeepAlive(this) after its native work, which keeps the instance reachable until that work
 * returns. Disposal runs native cleanup first and disposes the handle last.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixServer : IElbelixServer, IDisposable
    {
        /// <summary>
        /// Native server handle. Every native call gets the pointer returned by its
        /// op_MemberSelection. The field is readonly, so it names the same handle object for the
        /// wrapper's whole life, and the shown code disposes it only in Dispose(true).
        /// </summary>
        private readonly NativeServerHandle mServer;

        private ServerEventCallback mEventCallback;

        /// <summary>
        /// The event fields from here down are never read or written directly in this class. Each
        /// property below passes its field by reference to GetEvent, and both subscribers and
        /// OnEventCallback go through that property.
        /// </summary>
        private ElbelixEventT<IElbelixServer> mConnecting;

        private ElbelixEventT<IElbelixServer> mConnected;

        private ElbelixEventT<IElbelixServer> mHandoff;

        /// <summary>
        /// For string-typed events like this one, the callback builds the payload by wrapping the
        /// native args pointer in ManagedString and decoding it with UTF8.
        /// </summary>
        private ElbelixEventT<string> mConnectionFailed;

        /// <summary>
        /// The callback raises this with an ElbelixAuthentication built over the AuthenticationInfo
        /// pointer, not with decoded text.
        /// </summary>
        private ElbelixEventT<IElbelixAuthentication> mAuthenticationRequired;

        private ElbelixEventT<IElbelixServer> mAuthenticating;

        private ElbelixEventT<string> mAuthenticationFailed;

        private ElbelixEventT<IElbelixServer> mLoggedIn;

        private ElbelixEventT<IElbelixServer> mLoading;

        private ElbelixEventT<IElbelixServer> mLoaded;

        private ElbelixEventT<string> mIconReady;

        private ElbelixEventT<IElbelixServer> mFileInstallInfoAllReady;

        /// <summary>
        /// The payload is an ElbelixInstallationInfo that the callback builds over a native
        /// installation block.
        /// </summary>
        private ElbelixEventT<IElbelixInstallationInfo> mFileInstallDone;

        private ElbelixEventT<IElbelixServer> mFileInstallAllDone;

        private ElbelixEventT<string> mNetworkValidationFailed;

        private ElbelixEventT<IElbelixServer> mAllIconsReady;

        private ElbelixEventT<IElbelixServer> mLocked;

        private ElbelixEventT<IElbelixServer> mUnlocking;

        private ElbelixEventT<IElbelixServer> mUnlocked;

        private ElbelixEventT<IElbelixEntitlement> mLaunching;

        private ElbelixEventT<string> mLaunchFailed;

        private ElbelixEventT<string> mPrelaunchFailed;

        private ElbelixEventT<IElbelixServer> mLaunchDone;

        private ElbelixEventT<IElbelixServer> mLoggingOut;

        private ElbelixEventT<string> mLogoutRequired;

        private ElbelixEventT<IElbelixServer> mLoggedOut;

        private ElbelixEventT<IElbelixServer> mDisconnected;

        /// <summary>
        /// The field is typed by interface, but the callback raises it with a concrete
        /// ElbelixSession built over the native session block.
        /// </summary>
        private ElbelixEventT<IElbelixSession> mSessionCreated;

        private ElbelixEventT<IElbelixServer> mSessionConnected;

        /// <summary>
        /// The payload is a value built from the native HzSessionTrueSSOUnlock block that the
        /// callback receives.
        /// </summary>
        private ElbelixEventT<ElbelixSessionTrueSSOUnlock> mSessionTrueSSOUnlock;

        private ElbelixEventT<IElbelixSession> mSessionEnded;

        private ElbelixEventT<IElbelixServer> mIdleTimeoutWarning;

        private ElbelixEventT<IElbelixServer> mIdleTimeout;

        /// <summary>
        /// Unlike BrokerSessionTimeout below, which carries text, this warning carries a structured
        /// payload built from a native block.
        /// </summary>
        private ElbelixEventT<ElbelixBrokerSessionTimeoutWarning> mBrokerSessionTimeoutWarning;

        private ElbelixEventT<string> mBrokerSessionTimeout;

        private ElbelixEventT<ElbelixShortcuts> mShortcutsInstalled;

        private ElbelixEventT<IElbelixServer> mShortcutsUninstalled;

        private ElbelixEventT<IElbelixServer> mSmartCardRemoved;

        private ElbelixEventT<ElbelixSwitchProtocolInfo> mLaunchSwitchProtocol;

        private ElbelixEventT<ElbelixLaunchRetryInfo> mLaunchRetry;

        private ElbelixEventT<string> mBrokerErrorConfiguration;

        private ElbelixEventT<string> mBrokerErrorKillSession;

        private ElbelixEventT<string> mBrokerErrorNotAuthenticated;

        private ElbelixEventT<string> mBrokerErrorNotEntitled;

        private ElbelixEventT<string> mServerErrorNotInCompliance;

        private ElbelixEventT<string> mErrorWarning;

        private ElbelixEventT<string> mErrorGeneral;

        private ElbelixEventT<string> mErrorCodeMonitor;

        private ElbelixEventT<string> mBrokerErrorUnsupportedClientVersion;

        private ElbelixEventT<string> mBrokerWarningRestrictedClientVersion;

        /// <summary>
        /// Registration and unregistration share the ElbelixAppExtensions payload type and the same
        /// native block type.
        /// </summary>
        private ElbelixEventT<ElbelixAppExtensions> mAppAssociationRegistered;

        private ElbelixEventT<ElbelixAppExtensions> mAppAssociationUnregistered;

        /// <summary>
        /// The payload is an ElbelixCertificateError wrapped around the native CdkCertificateError
        /// pointer.
        /// </summary>
        private ElbelixEventT<IElbelixCertificateError> mCertificateError;

        private ElbelixEventT<string> mTunnelDisconnected;

        private ElbelixEventT<string> mTunnelNetworkInterrupted;

        private ElbelixEventT<string> mTunnelSocketError;

        private ElbelixEventT<string> mTunnelReconnectDisallowed;

        private ElbelixEventT<string> mTunnelGeneralError;

        private ElbelixEventT<IElbelixServer> mGetAuthStatusDone;

        /// <summary>
        /// The public property over this field is named PartnerAppLaunchRequest, so the field and
        /// property names differ.
        /// </summary>
        private ElbelixEventT<ElbelixLaunchRequest> mPartnerLaunchRequest;

        /// <summary>
        /// Used by the disposing path of Dispose. It only forwards to ReleaseNativeResources, so
        /// both Dispose paths run that same native cleanup, and the disposing path also disposes
        /// mServer afterwards.
        /// </summary>
        private void ReleaseResources()
        {
            ReleaseNativeResources();
        }

        /// <summary>
        /// Read live from native on every access. ManagedString wraps the returned byte pointer and
        /// UTF8 decodes it, and nothing is cached on this object.
        /// </summary>
        public virtual unsafe string LaunchingUri
        {
            get
            {
                string result;
                // The native getter receives the raw pointer from the handle. The conversion
                // finishes before KeepAlive below, so the decoded string is complete before the
                // instance may become unreachable.
                result = (new ManagedString(NativeMethods.GetLaunchingUri(mServer.op_MemberSelection()))).UTF8();
                // Keeps this instance reachable until the native call above has returned.
                // Finalization, which takes the Dispose(false) path, therefore cannot begin while
                // native code still uses the handle. The same line ends the other members.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Like the other bool properties here, this asks native code on every read. Two reads can
        /// differ if native state changes between them.
        /// </summary>
        public virtual unsafe bool IsAnonymousAuthenticated
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                // The native result is returned as is, with no managed-side check or caching.
                result = NativeMethods.IsAnonymousAuthenticated(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// This is a separate native flag from IsAnonymousAuthenticated, and each is queried on its
        /// own.
        /// </summary>
        public virtual unsafe bool IsSamlAuthenticated
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsSamlAuthenticated(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// A live native query. Code that needs a stable answer across several steps should read it
        /// once and keep the value.
        /// </summary>
        public virtual unsafe bool IsLoggedIn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsLoggedIn(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Queried from native each time, so the answer reflects native launch state at the moment
        /// of the read.
        /// </summary>
        public virtual unsafe bool HasPendingLaunch
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.HasPendingLaunch(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// A separate native query from HasPendingLaunch. Nothing here ties the two flags together.
        /// </summary>
        public virtual unsafe bool IsLaunchingFailed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsLaunchingFailed(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// A native mode flag, read live like the other status properties.
        /// </summary>
        public virtual unsafe bool IsWs1Mode
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsWs1Mode(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Another native mode flag. It is queried by its own native call, independent of
        /// IsWs1Mode.
        /// </summary>
        public virtual unsafe bool IsTitanMode
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsTitanMode(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The native side decides availability, and this getter only reports it.
        /// </summary>
        public virtual unsafe bool IsReauthAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result;
                result = NativeMethods.IsReauthAvailable(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Read through GetSignedInUser, a different native call from the one SignedInUserName
        /// uses. The two values are fetched independently.
        /// </summary>
        public virtual unsafe string SignedInUser
        {
            get
            {
                string result;
                // The same decoding path as LaunchingUri: the native byte pointer is wrapped in
                // ManagedString and converted with UTF8.
                result = (new ManagedString(NativeMethods.GetSignedInUser(mServer.op_MemberSelection()))).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Decoded the same way as SignedInUser, but from GetSignedInUserName.
        /// </summary>
        public virtual unsafe string SignedInUserName
        {
            get
            {
                string result;
                result = (new ManagedString(NativeMethods.GetSignedInUserName(mServer.op_MemberSelection()))).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The token is never returned as a plain string. The native value is wrapped in
        /// ProtectedString, and its op_Implicit produces a SecureString.
        /// </summary>
        public virtual unsafe SecureString RefreshToken
        {
            get
            {
                SecureString result;
                // Each read calls native and builds a new ProtectedString. SecureString implements
                // IDisposable, so a caller can dispose the value it receives.
                result = new ProtectedString(NativeMethods.GetRefreshToken(mServer.op_MemberSelection())).op_Implicit();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns whatever GetEvent yields for the backing field. The field is passed by
        /// reference, so GetEvent can read and replace the stored instance. OnEventCallback raises
        /// Connecting through this property with a null payload.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> Connecting
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mConnecting);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The callback raises this with a null payload, as it does for the other no-data events,
        /// except where it passes this instance.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> Connected
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mConnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Handoff
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mHandoff);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is the text decoded from the native byte string that arrives with native
        /// event 4.
        /// </summary>
        public virtual ElbelixEventT<string> ConnectionFailed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mConnectionFailed);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Subscribers receive the ElbelixAuthentication wrapper. The callback does not decode the
        /// native AuthenticationInfo itself.
        /// </summary>
        public virtual ElbelixEventT<IElbelixAuthentication> AuthenticationRequired
        {
            get
            {
                ElbelixEventT<IElbelixAuthentication> result;
                result = ElbelixEventT<IElbelixAuthentication>.GetEvent(ref mAuthenticationRequired);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Authenticating
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mAuthenticating);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> AuthenticationFailed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mAuthenticationFailed);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The callback raises this with null for native event 8. The instance itself is available
        /// through the sender, not the payload.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> LoggedIn
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggedIn);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Loaded
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLoaded);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is text decoded from the native args pointer for native event 10.
        /// </summary>
        public virtual ElbelixEventT<string> IconReady
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mIconReady);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> FileInstallInfoAllReady
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mFileInstallInfoAllReady);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is an ElbelixInstallationInfo built over the native block for native event
        /// 86.
        /// </summary>
        public virtual ElbelixEventT<IElbelixInstallationInfo> FileInstallDone
        {
            get
            {
                ElbelixEventT<IElbelixInstallationInfo> result;
                result = ElbelixEventT<IElbelixInstallationInfo>.GetEvent(ref mFileInstallDone);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> FileInstallAllDone
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mFileInstallAllDone);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> NetworkValidationFailed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mNetworkValidationFailed);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The callback raises this with null for native event 11.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> AllIconsReady
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mAllIconsReady);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Locked
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLocked);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Unlocking
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mUnlocking);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> Unlocked
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mUnlocked);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is an ElbelixEntitlement built over the native block that arrives with
        /// native event 16.
        /// </summary>
        public virtual ElbelixEventT<IElbelixEntitlement> Launching
        {
            get
            {
                ElbelixEventT<IElbelixEntitlement> result;
                result = ElbelixEventT<IElbelixEntitlement>.GetEvent(ref mLaunching);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> LaunchFailed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mLaunchFailed);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> PrelaunchFailed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mPrelaunchFailed);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> LaunchDone
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLaunchDone);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> LoggingOut
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggingOut);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> LogoutRequired
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mLogoutRequired);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> LoggedOut
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggedOut);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The property is typed as IElbelixSession, but the callback passes an ElbelixSession
        /// instance.
        /// </summary>
        public virtual ElbelixEventT<IElbelixSession> SessionCreated
        {
            get
            {
                ElbelixEventT<IElbelixSession> result;
                result = ElbelixEventT<IElbelixSession>.GetEvent(ref mSessionCreated);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> SessionConnected
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mSessionConnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixSessionTrueSSOUnlock> SessionTrueSSOUnlock
        {
            get
            {
                ElbelixEventT<ElbelixSessionTrueSSOUnlock> result;
                result = ElbelixEventT<ElbelixSessionTrueSSOUnlock>.GetEvent(ref mSessionTrueSSOUnlock);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> SessionEnded
        {
            get
            {
                ElbelixEventT<IElbelixSession> result;
                result = ElbelixEventT<IElbelixSession>.GetEvent(ref mSessionEnded);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// This is one of only two events the callback raises with this instance rather than null.
        /// GetAuthStatusDone is the other.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> IdleTimeoutWarning
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mIdleTimeoutWarning);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> IdleTimeout
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mIdleTimeout);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerSessionTimeout
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerSessionTimeout);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is an ElbelixBrokerSessionTimeoutWarning built from the native warning
        /// block.
        /// </summary>
        public virtual ElbelixEventT<ElbelixBrokerSessionTimeoutWarning> BrokerSessionTimeoutWarning
        {
            get
            {
                ElbelixEventT<ElbelixBrokerSessionTimeoutWarning> result;
                result = ElbelixEventT<ElbelixBrokerSessionTimeoutWarning>.GetEvent(ref mBrokerSessionTimeoutWarning);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixShortcuts> ShortcutsInstalled
        {
            get
            {
                ElbelixEventT<ElbelixShortcuts> result;
                result = ElbelixEventT<ElbelixShortcuts>.GetEvent(ref mShortcutsInstalled);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> ShortcutsUninstalled
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mShortcutsUninstalled);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixServer> SmartCardRemoved
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mSmartCardRemoved);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is an ElbelixSwitchProtocolInfo wrapping the native HzSwitchProtocolInfo
        /// pointer.
        /// </summary>
        public virtual ElbelixEventT<ElbelixSwitchProtocolInfo> LaunchSwitchProtocol
        {
            get
            {
                ElbelixEventT<ElbelixSwitchProtocolInfo> result;
                result = ElbelixEventT<ElbelixSwitchProtocolInfo>.GetEvent(ref mLaunchSwitchProtocol);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixLaunchRetryInfo> LaunchRetry
        {
            get
            {
                ElbelixEventT<ElbelixLaunchRetryInfo> result;
                result = ElbelixEventT<ElbelixLaunchRetryInfo>.GetEvent(ref mLaunchRetry);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerErrorConfiguration
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerErrorConfiguration);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerErrorKillSession
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerErrorKillSession);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerErrorNotAuthenticated
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerErrorNotAuthenticated);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerErrorNotEntitled
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerErrorNotEntitled);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> ServerErrorNotInCompliance
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mServerErrorNotInCompliance);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> ErrorWarning
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mErrorWarning);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> ErrorGeneral
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mErrorGeneral);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> ErrorCodeMonitor
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mErrorCodeMonitor);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerErrorUnsupportedClientVersion
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerErrorUnsupportedClientVersion);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> BrokerWarningRestrictedClientVersion
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mBrokerWarningRestrictedClientVersion);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixAppExtensions> AppAssociationRegistered
        {
            get
            {
                ElbelixEventT<ElbelixAppExtensions> result;
                result = ElbelixEventT<ElbelixAppExtensions>.GetEvent(ref mAppAssociationRegistered);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<ElbelixAppExtensions> AppAssociationUnregistered
        {
            get
            {
                ElbelixEventT<ElbelixAppExtensions> result;
                result = ElbelixEventT<ElbelixAppExtensions>.GetEvent(ref mAppAssociationUnregistered);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The payload is an ElbelixCertificateError over the native CdkCertificateError for native
        /// event 66.
        /// </summary>
        public virtual ElbelixEventT<IElbelixCertificateError> CertificateError
        {
            get
            {
                ElbelixEventT<IElbelixCertificateError> result;
                result = ElbelixEventT<IElbelixCertificateError>.GetEvent(ref mCertificateError);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> TunnelDisconnected
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mTunnelDisconnected);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> TunnelNetworkInterrupted
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mTunnelNetworkInterrupted);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> TunnelSocketError
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mTunnelSocketError);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> TunnelReconnectDisallowed
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mTunnelReconnectDisallowed);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<string> TunnelGeneralError
        {
            get
            {
                ElbelixEventT<string> result;
                result = ElbelixEventT<string>.GetEvent(ref mTunnelGeneralError);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The callback raises this with this instance as payload, for native event 15.
        /// </summary>
        public virtual ElbelixEventT<IElbelixServer> GetAuthStatusDone
        {
            get
            {
                ElbelixEventT<IElbelixServer> result;
                result = ElbelixEventT<IElbelixServer>.GetEvent(ref mGetAuthStatusDone);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Backed by mPartnerLaunchRequest. The payload wraps the native HzLaunchRequest for native
        /// event 74.
        /// </summary>
        public virtual ElbelixEventT<ElbelixLaunchRequest> PartnerAppLaunchRequest
        {
            get
            {
                ElbelixEventT<ElbelixLaunchRequest> result;
                result = ElbelixEventT<ElbelixLaunchRequest>.GetEvent(ref mPartnerLaunchRequest);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the native boolean unchanged. This method keeps no connection state on the
        /// managed side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Connect()
        {
            bool result;
            result = NativeMethods.Connect(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// fullyLogout is passed straight to native. The parameterless overload below is equivalent
        /// to calling this with false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Disconnect(
            [MarshalAs(UnmanagedType.U1)]
                bool fullyLogout)
        {
            bool result;
            result = NativeMethods.Disconnect(mServer.op_MemberSelection(), fullyLogout);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Behaves exactly like Disconnect(false), since it calls the same native function with
        /// false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Disconnect()
        {
            bool result;
            result = NativeMethods.Disconnect(mServer.op_MemberSelection(), false);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// No result is returned. The caller learns nothing here about whether a connect was in
        /// progress.
        /// </summary>
        public virtual unsafe void CancelLaunchItemConnect()
        {
            NativeMethods.CancelLaunchItemConnect(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A void native call. Any outcome reaches the caller only through native state or events,
        /// not a return value.
        /// </summary>
        public virtual unsafe void RetryLaunch()
        {
            NativeMethods.RetryLaunch(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// No icon data comes back from this call. The callback reports icons through IconReady
        /// with decoded text and AllIconsReady with no payload.
        /// </summary>
        public virtual unsafe void DownloadAllIcons()
        {
            NativeMethods.DownloadAllIcons(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Has no return value, unlike UnlockSSO, which reports a boolean.
        /// </summary>
        public virtual unsafe void LockSSO()
        {
            NativeMethods.LockSSO(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the native boolean unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool UnlockSSO()
        {
            bool result;
            result = NativeMethods.UnlockSSO(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A void call paired in name with UnlockSSO. The native side decides what there is to
        /// cancel.
        /// </summary>
        public virtual unsafe void CancelUnlockSSO()
        {
            NativeMethods.CancelUnlockSSO(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns nothing. The refreshed data lives on the native side.
        /// </summary>
        public virtual unsafe void RefreshLaunchItemList()
        {
            NativeMethods.RefreshLaunchItemList(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// No result is returned here. The callback raises GetAuthStatusDone, with this instance as
        /// payload, when native event 15 arrives.
        /// </summary>
        public virtual unsafe void RequestGetAuthStatus()
        {
            NativeMethods.RequestGetAuthStatus(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The native value is cast straight to ElbelixCertificateState. The enum values must match
        /// the native numbering.
        /// </summary>
        public virtual unsafe ElbelixCertificateState GetCertificateState()
        {
            ElbelixCertificateState result;
            // The cast does no range check. A native number with no named member still becomes an
            // ElbelixCertificateState value, so switch statements over the result should have a
            // default branch.
            result = (ElbelixCertificateState) NativeMethods.GetCertificateState(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsItemFoldersEnabled()
        {
            // A method rather than a property, but it is likewise a live native query with no
            // caching.
            bool result;
            result = NativeMethods.IsItemFoldersEnabled(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns nothing to the caller. It only passes the handle to native code.
        /// </summary>
        public virtual unsafe void AuthenticationCanceled()
        {
            NativeMethods.AuthenticationCanceled(mServer.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the native boolean unchanged. The authentication details are not passed here;
        /// only the handle goes to native.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool ContinueAuthentication()
        {
            bool result;
            result = NativeMethods.ContinueAuthentication(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsShortcutsConfigured()
        {
            // A live native query, like IsItemFoldersEnabled.
            bool result;
            result = NativeMethods.IsShortcutsConfigured(mServer.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Native event entry point whose signature matches EventCallbackDelegate. It switches on
        /// the event number, turns args into that event's payload (a UTF-8 decoded string, a
        /// wrapper built over the pointer, or none), and raises the matching event through its
        /// property. server, argSize and clientData are never read, so the payload size is not
        /// checked against argSize.
        /// </summary>
        private unsafe int OnEventCallback(NativeTypes.SizedBlock16AP* server, HzEvent @event, void* args, ulong argSize, void* clientData)
        {
            string tunnelReconnectDisallowedText;
            ElbelixLaunchRequest launchRequest;
            string tunnelSocketErrorText;
            string tunnelNetworkInterruptedText;
            string tunnelDisconnectedText;
            string tunnelGeneralErrorText;
            ElbelixCertificateError certificateError;
            ElbelixAppExtensions registeredExtensions;
            ElbelixAppExtensions unregisteredExtensions;
            string errorCodeMonitorText;
            string errorWarningText;
            string errorGeneralText;
            string serverErrorNotInComplianceText;
            string brokerWarningRestrictedClientVersionText;
            string brokerErrorUnsupportedClientVersionText;
            string brokerErrorNotEntitledText;
            string brokerErrorNotAuthenticatedText;
            string brokerErrorKillSessionText;
            string brokerErrorConfigurationText;
            ElbelixLaunchRetryInfo launchRetryInfo;
            ElbelixSwitchProtocolInfo switchProtocolInfo;
            ElbelixShortcuts shortcuts;
            string logoutRequiredText;
            ElbelixBrokerSessionTimeoutWarning sessionTimeoutWarning;
            ElbelixSession endedSession;
            ElbelixSessionTrueSSOUnlock trueSsoUnlock;
            ElbelixSession createdSession;
            string brokerSessionTimeoutText;
            string prelaunchFailedText;
            string launchFailedText;
            ElbelixEntitlement launchingEntitlement;
            ElbelixInstallationInfo installationInfo;
            string iconReadyText;
            string authenticationFailedText;
            ElbelixAuthentication authentication;
            // Subtracting 1 maps native event 1 to case 0, so every label is one less than its
            // native number. Event 0 becomes 0xFFFFFFFF under the unchecked uint cast and matches
            // nothing. Like any number without a case, it is silently ignored. Labels mix hex and
            // decimal: 20 is 0x14, 50 is 0x32, 60 is 0x3C.
            switch (unchecked((uint) (@event - 1)))
            {
                // Native event 1. No-data events like this one ignore args and raise with null.
                case 0:
                    Connecting.Raise(null);
                    break;

                case 1:
                    Connected.Raise(null);
                    break;

                case 2:
                    Handoff.Raise(null);
                    break;

                // Native event 4. Here the args pointer is decoded inline, without a local
                // variable, which matches the other string cases in effect.
                case 3:
                    ConnectionFailed.Raise(new ManagedString((sbyte*) args).UTF8());
                    break;

                // Native event 5. The pointer is handed to the ElbelixAuthentication constructor;
                // nothing is decoded here.
                case 4:
                    authentication = new ElbelixAuthentication((AuthenticationInfo*) args);
                    AuthenticationRequired.Raise(authentication);
                    break;

                // Native event 6, raised with null.
                case 5:
                    Authenticating.Raise(null);
                    break;

                // Native event 7. args must point to a byte string for this decoding to be valid.
                case 6:
                    authenticationFailedText = (new ManagedString((sbyte*) args).UTF8());
                    AuthenticationFailed.Raise(authenticationFailedText);
                    break;

                // Native event 8.
                case 7:
                    LoggedIn.Raise(null);
                    break;

                case 8:
                    Loaded.Raise(null);
                    break;

                // Native event 10, with a text payload.
                case 9:
                    iconReadyText = (new ManagedString((sbyte*) args).UTF8());
                    IconReady.Raise(iconReadyText);
                    break;

                // Native event 11.
                case 10:
                    AllIconsReady.Raise(null);
                    break;

                case 11:
                    Locked.Raise(null);
                    break;

                case 12:
                    Unlocking.Raise(null);
                    break;

                case 13:
                    Unlocked.Raise(null);
                    break;

                // Native event 15. Unlike most no-data events, this passes this instance rather
                // than null.
                case 14:
                    GetAuthStatusDone.Raise(this);
                    break;

                // Native event 16. args is read as an entitlement block and wrapped.
                case 15:
                    launchingEntitlement = new ElbelixEntitlement((NativeTypes.SizedBlock16AN*) args);
                    Launching.Raise(launchingEntitlement);
                    break;

                // 0x10 is 16, so this handles native event 17.
                case 0x10:
                    launchFailedText = (new ManagedString((sbyte*) args).UTF8());
                    LaunchFailed.Raise(launchFailedText);
                    break;

                // 0x11 is native event 18.
                case 0x11:
                    LaunchDone.Raise(null);
                    break;

                // 0x12 is native event 19. Like LaunchFailed, it carries decoded text.
                case 0x12:
                    prelaunchFailedText = (new ManagedString((sbyte*) args).UTF8());
                    PrelaunchFailed.Raise(prelaunchFailedText);
                    break;

                // 0x13 is 19, so this is native event 20. This instance is passed as the payload.
                case 0x13:
                    IdleTimeoutWarning.Raise(this);
                    break;

                // 20 is 0x14, so this is native event 21. Label 21, native event 22, has no case
                // and is ignored.
                case 20:
                    IdleTimeout.Raise(null);
                    break;

                case 0x16:
                    // Session creation and session end both wrap the same native block type in
                    // ElbelixSession.
                    createdSession = new ElbelixSession((NativeTypes.SizedBlock16AQ*) args);
                    // 0x16 is native event 23. Labels 0x17 and 0x18, native events 24 and 25, are
                    // ignored.
                    SessionCreated.Raise(createdSession);
                    break;

                // 0x19 is native event 26. Labels 0x1A through 0x1E are skipped.
                case 0x19:
                    SessionConnected.Raise(null);
                    break;

                // 0x1F is native event 32. The args pointer is cast to the HzSessionTrueSSOUnlock
                // block.
                case 0x1f:
                    trueSsoUnlock = new ElbelixSessionTrueSSOUnlock((HzSessionTrueSSOUnlock*) args);
                    SessionTrueSSOUnlock.Raise(trueSsoUnlock);
                    break;

                // 0x20 is native event 33. The wrapper type matches SessionCreated, so only the
                // event raised tells a created session from an ended one.
                case 0x20:
                    endedSession = new ElbelixSession((NativeTypes.SizedBlock16AQ*) args);
                    SessionEnded.Raise(endedSession);
                    break;

                // 0x21 is native event 34.
                case 0x21:
                    sessionTimeoutWarning = new ElbelixBrokerSessionTimeoutWarning((HzBrokerSessionTimeoutWarning*) args);
                    BrokerSessionTimeoutWarning.Raise(sessionTimeoutWarning);
                    break;

                // 0x22 is native event 35. Unlike the warning above, it carries only text.
                case 0x22:
                    brokerSessionTimeoutText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerSessionTimeout.Raise(brokerSessionTimeoutText);
                    break;

                // 0x23 is native event 36. Shortcuts arrive as a native block wrapped in
                // ElbelixShortcuts.
                case 0x23:
                    shortcuts = new ElbelixShortcuts((NativeTypes.SizedBlock16AA*) args);
                    ShortcutsInstalled.Raise(shortcuts);
                    break;

                // 0x24 is native event 37, with no payload.
                case 0x24:
                    ShortcutsUninstalled.Raise(null);
                    break;

                // 0x25 is native event 38.
                case 0x25:
                    LoggingOut.Raise(null);
                    break;

                // 0x26 is native event 39, with a text payload.
                case 0x26:
                    logoutRequiredText = (new ManagedString((sbyte*) args).UTF8());
                    LogoutRequired.Raise(logoutRequiredText);
                    break;

                // 0x27 is native event 40. Labels 0x28 through 0x2C are skipped.
                case 0x27:
                    LoggedOut.Raise(null);
                    break;

                // 0x2D is native event 46.
                case 0x2d:
                    registeredExtensions = new ElbelixAppExtensions((NativeTypes.SizedBlock16AB*) args);
                    AppAssociationRegistered.Raise(registeredExtensions);
                    break;

                // 0x2E is native event 47. It uses the same block cast and wrapper as
                // registration.
                case 0x2e:
                    unregisteredExtensions = new ElbelixAppExtensions((NativeTypes.SizedBlock16AB*) args);
                    AppAssociationUnregistered.Raise(unregisteredExtensions);
                    break;

                // 0x2F is native event 48. Labels 0x30 and 0x31 are skipped.
                case 0x2f:
                    SmartCardRemoved.Raise(null);
                    break;

                // 50 is 0x32, so this is native event 51.
                case 50:
                    switchProtocolInfo = new ElbelixSwitchProtocolInfo((HzSwitchProtocolInfo*) args);
                    LaunchSwitchProtocol.Raise(switchProtocolInfo);
                    break;

                // 0x33 is native event 52.
                case 0x33:
                    launchRetryInfo = new ElbelixLaunchRetryInfo((HzLaunchRetryInfo*) args);
                    LaunchRetry.Raise(launchRetryInfo);
                    break;

                // 0x34 is native event 53. It starts a run of text-payload error events through
                // 0x3D, native 62.
                case 0x34:
                    brokerErrorConfigurationText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerErrorConfiguration.Raise(brokerErrorConfigurationText);
                    break;

                // 0x35 is native event 54.
                case 0x35:
                    brokerErrorKillSessionText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerErrorKillSession.Raise(brokerErrorKillSessionText);
                    break;

                // 0x36 is native event 55.
                case 0x36:
                    brokerErrorNotAuthenticatedText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerErrorNotAuthenticated.Raise(brokerErrorNotAuthenticatedText);
                    break;

                // 0x37 is native event 56.
                case 0x37:
                    brokerErrorNotEntitledText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerErrorNotEntitled.Raise(brokerErrorNotEntitledText);
                    break;

                // 0x38 is native event 57.
                case 0x38:
                    brokerErrorUnsupportedClientVersionText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerErrorUnsupportedClientVersion.Raise(brokerErrorUnsupportedClientVersionText);
                    break;

                // 0x39 is native event 58. Unlike its neighbours, this one is named a warning,
                // though its payload is text like theirs.
                case 0x39:
                    brokerWarningRestrictedClientVersionText = (new ManagedString((sbyte*) args).UTF8());
                    BrokerWarningRestrictedClientVersion.Raise(brokerWarningRestrictedClientVersionText);
                    break;

                // 0x3A is native event 59.
                case 0x3a:
                    serverErrorNotInComplianceText = (new ManagedString((sbyte*) args).UTF8());
                    ServerErrorNotInCompliance.Raise(serverErrorNotInComplianceText);
                    break;

                // 0x3B is native event 60.
                case 0x3b:
                    errorWarningText = (new ManagedString((sbyte*) args).UTF8());
                    ErrorWarning.Raise(errorWarningText);
                    break;

                // 60 is 0x3C, so this is native event 61.
                case 60:
                    errorGeneralText = (new ManagedString((sbyte*) args).UTF8());
                    ErrorGeneral.Raise(errorGeneralText);
                    break;

                // 0x3D is native event 62.
                case 0x3d:
                    errorCodeMonitorText = (new ManagedString((sbyte*) args).UTF8());
                    ErrorCodeMonitor.Raise(errorCodeMonitorText);
                    break;

                // 0x41 is native event 66. Labels 0x3E through 0x40 are skipped.
                case 0x41:
                    certificateError = new ElbelixCertificateError((CdkCertificateError*) args);
                    CertificateError.Raise(certificateError);
                    break;

                // 0x42 is native event 67. The tunnel events from here through 0x47 all carry
                // decoded text.
                case 0x42:
                    tunnelGeneralErrorText = (new ManagedString((sbyte*) args).UTF8());
                    TunnelGeneralError.Raise(tunnelGeneralErrorText);
                    break;

                // 0x43 is native event 68.
                case 0x43:
                    tunnelDisconnectedText = (new ManagedString((sbyte*) args).UTF8());
                    TunnelDisconnected.Raise(tunnelDisconnectedText);
                    break;

                // 0x44 is native event 69.
                case 0x44:
                    tunnelNetworkInterruptedText = (new ManagedString((sbyte*) args).UTF8());
                    TunnelNetworkInterrupted.Raise(tunnelNetworkInterruptedText);
                    break;

                // 0x45 is native event 70. Label 0x46 is skipped.
                case 0x45:
                    tunnelSocketErrorText = (new ManagedString((sbyte*) args).UTF8());
                    TunnelSocketError.Raise(tunnelSocketErrorText);
                    break;

                // 0x47 is native event 72.
                case 0x47:
                    tunnelReconnectDisallowedText = (new ManagedString((sbyte*) args).UTF8());
                    TunnelReconnectDisallowed.Raise(tunnelReconnectDisallowedText);
                    break;

                // 0x49 is native event 74. Label 0x48 is skipped.
                case 0x49:
                    launchRequest = new ElbelixLaunchRequest((HzLaunchRequest*) args);
                    PartnerAppLaunchRequest.Raise(launchRequest);
                    break;

                // 0x54 is native event 85. Labels 0x4A through 0x53 are skipped.
                case 0x54:
                    FileInstallInfoAllReady.Raise(null);
                    break;

                // 0x55 is native event 86. It wraps the native installation block.
                case 0x55:
                    installationInfo = new ElbelixInstallationInfo((_CdkInstallationInfo*) args);
                    FileInstallDone.Raise(installationInfo);
                    break;

                // 0x56 is native event 87.
                case 0x56:
                    FileInstallAllDone.Raise(null);
                    break;

                // 0x59 is native event 90. Labels 0x57 and 0x58 are skipped. The text is decoded
                // inline, as in case 3.
                case 0x59:
                    NetworkValidationFailed.Raise(new ManagedString((sbyte*) args).UTF8());
                    break;
            }
            // Placed after the switch so the instance stays reachable through the whole dispatch,
            // including subscriber handlers run by Raise.
            GC.KeepAlive(this);
            // Returns 0 whenever dispatch completes, whether the event was handled or ignored. The
            // native caller gets no signal about unmatched numbers.
            return 0;
        }

        /// <summary>
        /// Standard dispose pattern. disposing is true when called from Dispose() and false when called
        /// from a finalizer.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)]
                bool disposing)
        {
            // Managed path. Native cleanup runs first, and mServer is disposed in finally, so the
            // handle is disposed even if ReleaseResources throws.
            if (disposing)
            {
                try
                {
                    ReleaseResources();
                }
                finally
                {
                    mServer.Dispose();
                }
            }
            else
            {
                // Finalizer path. Only native cleanup runs here. mServer is a managed object that
                // may already have been finalized, so it is left alone.
                ReleaseNativeResources();
            }
        }

        /// <summary>
        /// Public entry point, for example from a using block.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from also running the Dispose(false) path after an explicit
            // dispose.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Cdecl tells the marshaller that native code calls through this pointer with the C
        /// calling convention. The parameters match OnEventCallback, so that method can be bound to
        /// this delegate type.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public unsafe delegate int EventCallbackDelegate(NativeTypes.SizedBlock16AP* server, HzEvent @event, void* arg, ulong argSize, void* clientData);
    }
}

/*
 * Wraps a native broker-server object held in a handle: properties read its identity and login
 * state, and commands pass straight through to it. Native event notices come in through
 * OnEventCallback, which switches on the event type, turns the untyped argument pointer into a
 * managed value, and raises the matching typed event. Each event property hands out its
 * ElbelixEventT from a private field through GetEvent, so callers subscribe on the same object
 * that OnEventCallback later raises. Every member reads through the one handle mServer, and
 * Dispose(true) disposes that handle.
 */
using System;
using System.Runtime.InteropServices;
using HzEvent = evteto.elbelix.client.HzEvent;

namespace EvteTo.Elbelix.Client.SDK {

	/// <summary>
	/// Exposes the native server through the IElbelixServer interface; most members are virtual
	/// pass-throughs, so a subclass can override one without touching the native call path.
	/// </summary>
	public class ElbelixServer : IElbelixServer, IDisposable
	{
		/// <summary>
		/// The handle every property and command dereferences with Get(); it is readonly, and only
		/// Dispose(true) releases it.
		/// </summary>
		private readonly NativeHandle2 mServer;
		private ServerCallbackHolder mEventCallback;
		/// <summary>
		/// Backing fields for the event properties below; having no initializer, they start as null
		/// and are only filled through GetEvent.
		/// </summary>
		private ElbelixEventT<IElbelixServer> mConnecting;
		private ElbelixEventT<IElbelixServer> mConnected;
		private ElbelixEventT<IElbelixServer> mHandoff;
		private ElbelixEventT<string> mConnectionFailed;
		private ElbelixEventT<IElbelixAuthentication> mAuthenticationRequired;
		private ElbelixEventT<IElbelixServer> mAuthenticating;
		private ElbelixEventT<string> mAuthenticationFailed;
		private ElbelixEventT<IElbelixServer> mLoggedIn;
		private ElbelixEventT<IElbelixServer> mLoading;
		private ElbelixEventT<string> mLoaded;
		private ElbelixEventT<string> mIconReady;
		private ElbelixEventT<IElbelixServer> mAllIconsReady;
		private ElbelixEventT<IElbelixServer> mLocked;
		private ElbelixEventT<IElbelixServer> mUnlocking;
		private ElbelixEventT<IElbelixServer> mUnlocked;
		private ElbelixEventT<IElbelixServer> mLaunching;
		private ElbelixEventT<string> mLaunchFailed;
		private ElbelixEventT<string> mPrelaunchFailed;
		private ElbelixEventT<IElbelixServer> mLaunchDone;
		private ElbelixEventT<IElbelixServer> mLoggingOut;
		private ElbelixEventT<IElbelixServer> mLoggedOut;
		private ElbelixEventT<IElbelixServer> mDisconnected;
		private ElbelixEventT<IElbelixSession> mSessionCreated;
		private ElbelixEventT<ElbelixSessionTrueSSOUnlock> mSessionTrueSSOUnlock;
		private ElbelixEventT<IElbelixSession> mSessionEnded;
		private ElbelixEventT<IElbelixServer> mIdleTimeoutWarning;
		private ElbelixEventT<IElbelixServer> mIdleTimeout;
		private ElbelixEventT<IElbelixServer> mBrokerSessionTimeout;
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
		private ElbelixEventT<ElbelixAppExtensions> mAppAssociationRegistered;
		private ElbelixEventT<ElbelixAppExtensions> mAppAssociationUnregistered;
		private ElbelixEventT<IElbelixCertificateError> mCertificateError;
		private ElbelixEventT<string> mTunnelDisconnected;
		private ElbelixEventT<string> mTunnelNetworkInterrupted;
		private ElbelixEventT<string> mTunnelSocketError;
		private ElbelixEventT<string> mTunnelReconnectDisallowed;
		private ElbelixEventT<string> mTunnelGeneralError;
		private ElbelixEventT<IElbelixServer> mGetAuthStatusDone;
		private ElbelixEventT<ElbelixLaunchRequest> mPartnerLaunchRequest;

		/// <summary>
		/// Returns the server URL as a managed string decoded through ManagedString.UTF8.
		/// </summary>
		public virtual string Url
		{
			get
			{
				unsafe
				{
					// Picks where the text starts from the buffer's size: if Size() is below 16,
					// say 5, the bytes are read from the buffer object's own address; at 16 or
					// more, say 20, they are read from the pointer Peek() returns.
					std.NativeStringBuffer* res_ = mServer.Get()->Url();
					sbyte* p_ = (sbyte*)res_;
					if( res_->Size() >= 16 ) {
						p_ = (sbyte*)res_->Peek();
					}
					return new ManagedString(p_).UTF8();
				}
			}
		}

		/// <summary>
		/// Returns the server name, read the same way as Url.
		/// </summary>
		public virtual string Name
		{
			get
			{
				unsafe
				{
					// Uses the same size branch as Url: bytes are read at the buffer itself below
					// 16, or through Peek() at 16 or more.
					std.NativeStringBuffer* res_ = mServer.Get()->Name();
					sbyte* p_ = (sbyte*)res_;
					if( res_->Size() >= 16 ) {
						p_ = (sbyte*)res_->Peek();
					}
					return new ManagedString(p_).UTF8();
				}
			}
		}

		/// <summary>
		/// Returns the server GUID string, read the same way as Url.
		/// </summary>
		public virtual string Guid
		{
			get
			{
				unsafe
				{
					// Uses the same size-based choice between the buffer address and Peek() as
					// Url.
					std.NativeStringBuffer* res_ = mServer.Get()->Guid();
					sbyte* p_ = (sbyte*)res_;
					if( res_->Size() >= 16 ) {
						p_ = (sbyte*)res_->Peek();
					}
					return new ManagedString(p_).UTF8();
				}
			}
		}

		public virtual bool IsAnonymousAuthenticated
		{
			// U1 marshals the result as a one-byte boolean; every bool property and method in this
			// class uses the same attribute.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					// Reads the flag live from the native object on each access; nothing is cached
					// on the managed side.
					return mServer.Get()->IsAnonymousAuthenticated();
				}
			}
		}
		
		public virtual bool IsSamlAuthenticated
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->IsSamlAuthenticated();
				}
			}
		}

		public virtual bool IsLoggedIn
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->IsLoggedIn();
				}
			}
		}

		/// <summary>
		/// Returns the fingerprint string decoded through ManagedString.UTF8.
		/// </summary>
		public virtual string Fingerprint
		{
			get
			{
				unsafe
				{
					// Unlike Url and Name, the native result goes directly into ManagedString,
					// with no size check and no Peek().
					return new ManagedString(mServer.Get()->Fingerprint()).UTF8();
				}
			}
		}

		/// <summary>
		/// Returns the icon cache directory as a managed string.
		/// </summary>
		public virtual string IconCacheDir
		{
			get
			{
				unsafe
				{
					// Like Fingerprint, the native return value goes directly into ManagedString.
					return new ManagedString(mServer.Get()->IconCacheDir()).UTF8();
				}
			}
		}

		/// <summary>
		/// Tells whether the native object holds a launch that has not finished yet.
		/// </summary>
		public virtual bool HasPendingLaunch
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->HasPendingLaunch();
				}
			}
		}

		public virtual bool IsLaunchingFailed
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->IsLaunchingFailed();
				}
			}
		}

		/// <summary>
		/// Returns the Workspace ONE host name, read the same way as Url.
		/// </summary>
		public virtual string WorkspaceOneHostname
		{
			get
			{
				unsafe
				{
					// Same size branch as Url: below 16 the text is read at the buffer itself, at
					// 16 or more through Peek().
					std.NativeStringBuffer* res_ = mServer.Get()->WorkspaceOneHostname();
					sbyte* p_ = (sbyte*)res_;
					if( res_->Size() >= 16 ) {
						p_ = (sbyte*)res_->Peek();
					}
					return new ManagedString(p_).UTF8();
				}
			}
		}

		public virtual bool IsWs1Mode
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->IsWs1Mode();
				}
			}
		}

		public virtual bool IsReauthAvailable
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				unsafe
				{
					return mServer.Get()->IsReauthAvailable();
				}
			}
		}

		/// <summary>
		/// Every event property follows this pattern: its backing field is passed by ref, so
		/// GetEvent can write the field itself, and the result is the object OnEventCallback
		/// raises.
		/// </summary>
		public virtual ElbelixEventT<IElbelixServer> Connecting
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mConnecting);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Connected
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mConnected);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Handoff
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mHandoff);
			}
		}

		/// <summary>
		/// The handlers get the failure text that the native side passed as a byte string,
		/// converted to a managed string.
		/// </summary>
		public virtual ElbelixEventT<string> ConnectionFailed
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mConnectionFailed);
			}
		}

		/// <summary>
		/// Raised with a ElbelixAuthentication built over the native AuthenticationInfo pointer
		/// from the callback.
		/// </summary>
		public virtual ElbelixEventT<IElbelixAuthentication> AuthenticationRequired
		{
			get
			{
				return ElbelixEventT<IElbelixAuthentication>.GetEvent(ref mAuthenticationRequired);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Authenticating
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mAuthenticating);
			}
		}

		public virtual ElbelixEventT<string> AuthenticationFailed
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mAuthenticationFailed);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> LoggedIn
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggedIn);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Loading
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLoading);
			}
		}

		public virtual ElbelixEventT<string> Loaded
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mLoaded);
			}
		}

		public virtual ElbelixEventT<string> IconReady
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mIconReady);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> AllIconsReady
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mAllIconsReady);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Locked
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLocked);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Unlocking
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mUnlocking);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Unlocked
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mUnlocked);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Launching
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLaunching);
			}
		}

		public virtual ElbelixEventT<string> LaunchFailed
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mLaunchFailed);
			}
		}

		public virtual ElbelixEventT<string> PrelaunchFailed
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mPrelaunchFailed);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> LaunchDone
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLaunchDone);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> LoggingOut
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggingOut);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> LoggedOut
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mLoggedOut);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> Disconnected
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mDisconnected);
			}
		}

		public virtual ElbelixEventT<IElbelixSession> SessionCreated
		{
			get
			{
				return ElbelixEventT<IElbelixSession>.GetEvent(ref mSessionCreated);
			}
		}

		/// <summary>
		/// Raised with a ElbelixSessionTrueSSOUnlock built over the native unlock-info pointer.
		/// </summary>
		public virtual ElbelixEventT<ElbelixSessionTrueSSOUnlock> SessionTrueSSOUnlock
		{
			get
			{
				return ElbelixEventT<ElbelixSessionTrueSSOUnlock>.GetEvent(ref mSessionTrueSSOUnlock);
			}
		}

		public virtual ElbelixEventT<IElbelixSession> SessionEnded
		{
			get
			{
				return ElbelixEventT<IElbelixSession>.GetEvent(ref mSessionEnded);
			}
		}

		/// <summary>
		/// This event is raised with this server instance as its argument, while most
		/// IElbelixServer events are raised with null.
		/// </summary>
		public virtual ElbelixEventT<IElbelixServer> IdleTimeoutWarning
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mIdleTimeoutWarning);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> IdleTimeout
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mIdleTimeout);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> BrokerSessionTimeout
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mBrokerSessionTimeout);
			}
		}

		/// <summary>
		/// Raised with a ElbelixShortcuts built over the native shortcut list pointer.
		/// </summary>
		public virtual ElbelixEventT<ElbelixShortcuts> ShortcutsInstalled
		{
			get
			{
				return ElbelixEventT<ElbelixShortcuts>.GetEvent(ref mShortcutsInstalled);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> ShortcutsUninstalled
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mShortcutsUninstalled);
			}
		}

		public virtual ElbelixEventT<IElbelixServer> SmartCardRemoved
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mSmartCardRemoved);
			}
		}

		public virtual ElbelixEventT<ElbelixSwitchProtocolInfo> LaunchSwitchProtocol
		{
			get
			{
				return ElbelixEventT<ElbelixSwitchProtocolInfo>.GetEvent(ref mLaunchSwitchProtocol);
			}
		}

		public virtual ElbelixEventT<ElbelixLaunchRetryInfo> LaunchRetry
		{
			get
			{
				return ElbelixEventT<ElbelixLaunchRetryInfo>.GetEvent(ref mLaunchRetry);
			}
		}

		public virtual ElbelixEventT<string> BrokerErrorConfiguration
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mBrokerErrorConfiguration);
			}
		}

		public virtual ElbelixEventT<string> BrokerErrorKillSession
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mBrokerErrorKillSession);
			}
		}

		public virtual ElbelixEventT<string> BrokerErrorNotAuthenticated
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mBrokerErrorNotAuthenticated);
			}
		}

		public virtual ElbelixEventT<string> BrokerErrorNotEntitled
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mBrokerErrorNotEntitled);
			}
		}

		public virtual ElbelixEventT<string> ServerErrorNotInCompliance
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mServerErrorNotInCompliance);
			}
		}

		public virtual ElbelixEventT<string> ErrorWarning
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mErrorWarning);
			}
		}

		public virtual ElbelixEventT<string> ErrorGeneral
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mErrorGeneral);
			}
		}

		public virtual ElbelixEventT<ElbelixAppExtensions> AppAssociationRegistered
		{
			get
			{
				return ElbelixEventT<ElbelixAppExtensions>.GetEvent(ref mAppAssociationRegistered);
			}
		}

		public virtual ElbelixEventT<ElbelixAppExtensions> AppAssociationUnregistered
		{
			get
			{
				return ElbelixEventT<ElbelixAppExtensions>.GetEvent(ref mAppAssociationUnregistered);
			}
		}

		/// <summary>
		/// Raised only for EventErrorCertificateError; the certificate warning event type is
		/// dropped in OnEventCallback.
		/// </summary>
		public virtual ElbelixEventT<IElbelixCertificateError> CertificateError
		{
			get
			{
				return ElbelixEventT<IElbelixCertificateError>.GetEvent(ref mCertificateError);
			}
		}

		public virtual ElbelixEventT<string> TunnelDisconnected
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mTunnelDisconnected);
			}
		}

		public virtual ElbelixEventT<string> TunnelNetworkInterrupted
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mTunnelNetworkInterrupted);
			}
		}

		public virtual ElbelixEventT<string> TunnelSocketError
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mTunnelSocketError);
			}
		}

		public virtual ElbelixEventT<string> TunnelReconnectDisallowed
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mTunnelReconnectDisallowed);
			}
		}

		public virtual ElbelixEventT<string> TunnelGeneralError
		{
			get
			{
				return ElbelixEventT<string>.GetEvent(ref mTunnelGeneralError);
			}
		}

		/// <summary>
		/// Raised with this instance after RequestGetAuthStatus leads the native side to send
		/// EventGetAuthStatusDone.
		/// </summary>
		public virtual ElbelixEventT<IElbelixServer> GetAuthStatusDone
		{
			get
			{
				return ElbelixEventT<IElbelixServer>.GetEvent(ref mGetAuthStatusDone);
			}
		}

		/// <summary>
		/// The property name differs from its backing field, mPartnerLaunchRequest.
		/// </summary>
		public virtual ElbelixEventT<ElbelixLaunchRequest> PartnerAppLaunchRequest
		{
			get
			{
				return ElbelixEventT<ElbelixLaunchRequest>.GetEvent(ref mPartnerLaunchRequest);
			}
		}

		/// <summary>
		/// Returns the native result as a one-byte boolean.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Disconnect()
		{
			unsafe
			{
				return mServer.Get()->Disconnect();
			}
		}

		/// <summary>
		/// Forwards to the native object; no managed state changes here.
		/// </summary>
		public virtual void CancelLaunchItemConnect()
		{
			unsafe
			{
				mServer.Get()->CancelLaunchItemConnect();
			}
		}

		public virtual void RetryLaunch()
		{
			unsafe
			{
				mServer.Get()->RetryLaunch();
			}
		}

		/// <summary>
		/// Starts the icon download; each icon surfaces later as IconReady and the whole set as
		/// AllIconsReady through the callback.
		/// </summary>
		public virtual void DownloadAllIcons()
		{
			unsafe
			{
				mServer.Get()->DownloadAllIcons();
			}
		}

		/// <summary>
		/// Locks single sign-on natively; Locked, Unlocking and Unlocked arrive through
		/// OnEventCallback, not as return values.
		/// </summary>
		public virtual void LockSSO()
		{
			unsafe
			{
				mServer.Get()->LockSSO();
			}
		}

		/// <summary>
		/// Returns the native result, so the caller learns at once whether the unlock request was
		/// accepted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool UnlockSSO()
		{
			unsafe
			{
				return mServer.Get()->UnlockSSO();
			}
		}

		public virtual void CancelUnlockSSO()
		{
			unsafe
			{
				mServer.Get()->CancelUnlockSSO();
			}
		}

		public virtual void RefreshLaunchItemList()
		{
			unsafe
			{
				mServer.Get()->RefreshLaunchItemList();
			}
		}

		/// <summary>
		/// Asks the native side for auth status; the outcome arrives as the GetAuthStatusDone
		/// event, not as a return value.
		/// </summary>
		public virtual void RequestGetAuthStatus()
		{
			unsafe
			{
				mServer.Get()->RequestGetAuthStatus();
			}
		}

		/// <summary>
		/// Casts the native value straight to ElbelixCertificateState, so the numeric values of
		/// both enums must line up; an unmatched value becomes an unnamed enum value instead of
		/// throwing.
		/// </summary>
		public virtual ElbelixCertificateState GetCertificateState()
		{
			unsafe
			{
				return (ElbelixCertificateState)mServer.Get()->GetCertificateState();
			}
		}

		/// <summary>
		/// Tells the native object that the user dropped authentication.
		/// </summary>
		public virtual void AuthenticationCanceled()
		{
			unsafe
			{
				mServer.Get()->AuthenticationCanceled();
			}
		}

		/// <summary>
		/// Returns the native result as a one-byte boolean.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool ContinueAuthentication()
		{
			unsafe
			{
				return mServer.Get()->ContinueAuthentication();
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsShortcutsConfigured()
		{
			unsafe
			{
				return mServer.Get()->IsShortcutsConfigured();
			}
		}

		/// <summary>
		/// Cdecl delegate shaped like OnEventCallback: native object, event type, argument pointer
		/// with its size, and client data, returning an int.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public unsafe delegate int EventCallbackDelegate(std.NativeObject* server, HzEvent @event, void* arg, uint argSize, void* clientData);

		/// <summary>
		/// Maps one native event to one managed event. How args is read depends on eventType: as a
		/// null-terminated byte string for message events, or as a pointer to a native struct that
		/// a managed wrapper is built around. server, argSize and clientData are not read here.
		/// </summary>
		private unsafe Int32 OnEventCallback(std.NativeObject* server, HzEvent eventType, void* args, uint argSize, void* clientData)
		{
			switch (eventType) {

			// Events with no payload raise their managed event with null, and args is not touched.
			case HzEvent.EventConnecting:
				this.Connecting.Raise(null);
				break;
			case HzEvent.EventConnected:
				this.Connected.Raise(null);
				break;
			case HzEvent.EventHandoff:
				this.Handoff.Raise(null);
				break;
			case HzEvent.EventConnectionFailed:
				// args is read as a byte string; every string-carrying event below converts it the
				// same way before raising.
				this.ConnectionFailed.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventAuthenticationRequired:
				// The wrapper is built directly on the pointer passed in, so the argument's shape
				// must match the event type.
				this.AuthenticationRequired.Raise(new ElbelixAuthentication((evteto.elbelix.client.@internal.AuthenticationInfo*)args));
				break;
			case HzEvent.EventAuthenticating:
				this.Authenticating.Raise(null);
				break;
			case HzEvent.EventAuthenticationFailed:
				this.AuthenticationFailed.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventLoggedIn:
				this.LoggedIn.Raise(null);
				break;
			case HzEvent.EventLoading:
				this.Loading.Raise(null);
				break;
			case HzEvent.EventLoaded:
				this.Loaded.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventIconReady:
				this.IconReady.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventAllIconsReady:
				this.AllIconsReady.Raise(null);
				break;
			case HzEvent.EventLocked:
				this.Locked.Raise(null);
				break;
			case HzEvent.EventUnlocking:
				this.Unlocking.Raise(null);
				break;
			case HzEvent.EventUnlocked:
				this.Unlocked.Raise(null);
				break;
			case HzEvent.EventGetAuthStatusDone:
				// GetAuthStatusDone and IdleTimeoutWarning are the only cases raised with this
				// instead of null.
				this.GetAuthStatusDone.Raise(this);
				break;
			case HzEvent.EventLaunching:
				this.Launching.Raise(null);
				break;
			case HzEvent.EventLaunchFailed:
				this.LaunchFailed.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventLaunchDone:
				this.LaunchDone.Raise(null);
				break;
			case HzEvent.EventPrelaunchFailed:
				this.PrelaunchFailed.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventIdleTimeoutWarning:
				this.IdleTimeoutWarning.Raise(this);
				break;
			case HzEvent.EventIdleTimeout:
				this.IdleTimeout.Raise(null);
				break;
			// Event types whose case only breaks raise nothing; the callback still returns 0 for
			// them.
			case HzEvent.EventLogoutCanceled:
				break;
			case HzEvent.EventSessionCreated:
				// SessionCreated and SessionEnded both wrap args as a native session; each call
				// builds a new ElbelixSession.
				this.SessionCreated.Raise(new ElbelixSession((std.NativeSession*)args));
				break;
			case HzEvent.EventSessionUpdated:
				break;
			case HzEvent.EventSessionDisconnected:
				break;
			case HzEvent.EventSessionError:
				break;
			case HzEvent.EventSessionQuit:
				break;
			case HzEvent.EventSessionStateChanged:
				break;
			case HzEvent.EventSessionTrueSSOUnlock:
				// args is cast to the native TrueSSO unlock struct before it is wrapped.
				this.SessionTrueSSOUnlock.Raise(new ElbelixSessionTrueSSOUnlock((evteto.elbelix.client.HzSessionTrueSSOUnlock*)args));
				break;
			case HzEvent.EventSessionEnded:
				this.SessionEnded.Raise(new ElbelixSession((std.NativeSession*)args));
				break;
			case HzEvent.EventBrokerSessionTimeout:
				this.BrokerSessionTimeout.Raise(null);
				break;
			case HzEvent.EventShortcutsInstalled:
				// args is read as a native shortcut list; the uninstall case below raises null
				// instead.
				this.ShortcutsInstalled.Raise(new ElbelixShortcuts((std.NativeShortcutList*)args));
				break;
			case HzEvent.EventShortcutsUninstalled:
				this.ShortcutsUninstalled.Raise(null);
				break;
			case HzEvent.EventLoggingOut:
				this.LoggingOut.Raise(null);
				break;
			case HzEvent.EventLoggedOut:
				this.LoggedOut.Raise(null);
				break;
			case HzEvent.EventDisconnected:
				this.Disconnected.Raise(null);
				break;
			// Tray switching and USB device notices carry no managed event and are dropped.
			case HzEvent.EventTrayAppSwitched:
				break;
			case HzEvent.EventUsbDeviceConnecting:
				break;
			case HzEvent.EventUsbDeviceConnectCanceled:
				break;
			case HzEvent.EventUsbDeviceConnected:
				break;
			case HzEvent.EventUsbDeviceDisconnected:
				break;
			case HzEvent.EventAppAssociationRegistered:
				// Register and unregister both wrap args as a native app association in
				// ElbelixAppExtensions.
				this.AppAssociationRegistered.Raise(new ElbelixAppExtensions((std.NativeAppAssociation*)args));
				break;
			case HzEvent.EventAppAssociationUnregistered:
				this.AppAssociationUnregistered.Raise(new ElbelixAppExtensions((std.NativeAppAssociation*)args));
				break;
			case HzEvent.EventSmartCardRemoved:
				this.SmartCardRemoved.Raise(null);
				break;
			case HzEvent.EventUsbDeviceAutoConnectionAllowed:
				break;
			case HzEvent.EventUsbDeviceAutoConnectionDisallowed:
				break;
			case HzEvent.EventLaunchSwitchProtocol:
				// Protocol-switch and launch-retry notices each wrap their own native info struct.
				this.LaunchSwitchProtocol.Raise(new ElbelixSwitchProtocolInfo((evteto.elbelix.client.HzSwitchProtocolInfo*)args));
				break;
			case HzEvent.EventLaunchRetry:
				this.LaunchRetry.Raise(new ElbelixLaunchRetryInfo((evteto.elbelix.client.HzLaunchRetryInfo*)args));
				break;
			case HzEvent.EventBrokerErrorConfiguration:
				this.BrokerErrorConfiguration.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventBrokerErrorKillSession:
				this.BrokerErrorKillSession.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventBrokerErrorNotAuthenticated:
				this.BrokerErrorNotAuthenticated.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventBrokerErrorNotEntitled:
				this.BrokerErrorNotEntitled.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventServerErrorNotInCompliance:
				this.ServerErrorNotInCompliance.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventErrorWarning:
				this.ErrorWarning.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventErrorGeneral:
				this.ErrorGeneral.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			// Launch list refresh, printer, topology and multimedia notices are dropped here.
			case HzEvent.EventRefreshLaunchItemList:
				break;
			case HzEvent.EventDisconnectionProgressChanged:
				break;
			case HzEvent.EventRegisterClientPrinter:
				break;
			case HzEvent.EventRequestClientPrinterList:
				break;
			case HzEvent.EventUnregisterClientPrinter:
				break;
			case HzEvent.EventLoadTopologyConfig:
				break;
			case HzEvent.EventSaveTopologyConfig:
				break;
			case HzEvent.EventClearTopologyConfig:
				break;
			case HzEvent.EventAuthenticationChoiceNone:
				break;
			case HzEvent.EventMultimediaEvent:
				break;
			case HzEvent.EventMultimediaStatisticsEvent:
				break;
			case HzEvent.EventMultimediaDeviceEvent:
				break;
			// Only the certificate error is raised; the warning case above it raises nothing.
			case HzEvent.EventErrorCertificateWarning:
				break;
			case HzEvent.EventErrorCertificateError:
				// args is cast to the internal certificate error struct before it is wrapped.
				this.CertificateError.Raise(new ElbelixCertificateError((evteto.elbelix.client.@internal.CdkCertificateError*)args));
				break;
			case HzEvent.EventRetry:
				break;
			// In-process RDP connecting and the generic retry notice are dropped.
			case HzEvent.InProcessRdpConnecting:
				break;
			// All tunnel notices carry a byte string message that is converted and raised on its
			// own event.
			case HzEvent.EventTunnelGeneralError:
				this.TunnelGeneralError.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventTunnelDisconnected:
				this.TunnelDisconnected.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventTunnelNetworkInterrupted:
				this.TunnelNetworkInterrupted.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventTunnelSocketError:
				this.TunnelSocketError.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventInactivityTimeout:
				break;
			case HzEvent.EventTunnelReconnectDisallowed:
				this.TunnelReconnectDisallowed.Raise(new ManagedString((sbyte*)args).UTF8());
				break;
			case HzEvent.EventServerSwitchProtocolError:
				break;
			case HzEvent.EventPartnerAppLaunchRequest:
				// args is wrapped as a native launch request and raised on
				// PartnerAppLaunchRequest.
				this.PartnerAppLaunchRequest.Raise(new ElbelixLaunchRequest((evteto.elbelix.client.HzLaunchRequest*)args));
				break;
			}

			// Always returns 0, for handled, dropped and unlisted event types alike.
			return 0;
		}

		/// <summary>
		/// Has an empty body; calling it has no effect.
		/// </summary>
		public void NoOp()
		{
		}

		/// <summary>
		/// Only the disposing path releases the native handle; with disposing false, nothing is
		/// released.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				mServer.Dispose();
			}
		}

		/// <summary>
		/// Runs the disposing path, then GC.SuppressFinalize keeps the runtime from finalizing this
		/// object.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}

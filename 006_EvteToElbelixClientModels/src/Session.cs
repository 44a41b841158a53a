/*
 * Wraps one SDK session object and presents it to the client as an ISession, mostly by forwarding
 * properties and calls and converting SDK enums and collections into client model types. At
 * construction it picks the stored preference for the session and wires up both SDK session events
 * and aggregator events. Connect then builds the remote context, applies folder sharing and RDP
 * policy settings, and asks the factory for the connection object that receives the forwarded
 * events. A Disconnected event drops the aggregator subscriptions, and Dispose releases the SDK
 * session.
 */
namespace EvteTo.Elbelix.Client.Models
{
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Contracts.Preferences;
    using EvteTo.Elbelix.Client.Events;
    using EvteTo.Elbelix.Client.Models.Contracts;
    using EvteTo.Elbelix.Client.SDK;
    using EvteTo.Elbelix.Client.SdkExtensions;

    public class Session : ISession, IDisposable
    {
        private readonly IServer server;
        private readonly ISessionConnectionFactory sessionConnectionFactory;
        private readonly IEventAggregator eventAggregator;
        private readonly IHotKeyService hotKeyService;
        private readonly ISessionService sessionService;
        /// <summary>
        /// Holds the token for each aggregator subscription made in AddEventHandlers, so the
        /// Disconnected handler can dispose them and stop this instance from receiving resolution,
        /// DPI and layout events.
        /// </summary>
        private readonly List<SubscriptionToken> subscriptionTokens = new List<SubscriptionToken>();
        private readonly IGroupPolicies groupPolicies;

        /// <summary>
        /// Null until Connect assigns whatever the factory returns. Most event forwarders use ?.,
        /// so events that arrive before Connect, or after the factory returned null, are dropped.
        /// </summary>
        private ISessionConnection remoteConnection;
        /// <summary>
        /// The SDK session this class wraps; nearly every member reads from it or forwards to it.
        /// </summary>
        private IElbelixSession session;
        /// <summary>
        /// Holds the farm preference for applications and the desktop preference otherwise. It is
        /// set once in the constructor and exposed through Preference.
        /// </summary>
        private ISessionPreference sessionPreference;
        /// <summary>
        /// Guards Dispose so the SDK session is released at most once.
        /// </summary>
        private bool disposed;

        public Session(
            IElbelixSession session,
            IServer server,
            IGroupPolicies groupPolicies,
            ISessionService sessionService,
            IEventAggregator eventAggregator,
            ISessionConnectionFactory sessionConnectionFactory,
            IHotKeyService hotKeyService)
        {
            this.session = session;
            this.server = server;
            this.eventAggregator = eventAggregator;
            this.sessionConnectionFactory = sessionConnectionFactory;
            this.hotKeyService = hotKeyService;
            this.groupPolicies = groupPolicies;
            this.sessionService = sessionService;

            // IsApplication reads this.session, so the field must be assigned before this line.
            // Applications look up their preference by the session's OriginId through GetFarm;
            // every other kind uses the session Id with GetDesktop.
            sessionPreference = IsApplication ? server.ServerPreference.GetFarm(session.OriginId) : server.ServerPreference.GetDesktop(session.Id);

            // Event wiring runs last, so every field the handlers use is already set when they are
            // attached.
            AddEventHandlers(session);
        }

        /// <summary>
        /// Id and Name return null when no session is held; most members below dereference the
        /// session directly.
        /// </summary>
        public string Id => session?.Id;

        public string Name => session?.Name;

        public IServer Server => this.server;

        public bool IsDesktop => this.session.IsDesktop;

        public bool IsApplication => this.session.IsApplication;

        public bool IsCollaboration => this.session.IsCollaboration;

        public bool CanReset => this.session.CanReset;

        public bool CanRestart => this.session.CanRestart;

        public RemoteProtocol Protocol => this.session.Protocol.ToRemoteProtocol();

        public DesktopLayout DesktopLayout => this.session.DesktopLayout.ToDesktopLayout();

        public DesktopSize InitialViewSize => this.session.InitialViewSize.ToDesktopSize();

        public ISessionPreference Preference => this.sessionPreference;

        /// <summary>
        /// Builds a new list on each read by wrapping every SDK running application in a
        /// RunningApplication, so callers get a snapshot rather than a live view.
        /// </summary>
        public List<IRunningApplication> RunningApplications =>
            this.session.RunningApplications.Select((app) => new RunningApplication(app)).Cast<IRunningApplication>().ToList();

        public bool ClientEnableMMR { set => this.session.ClientEnableMMR = value; }

        public UsbSessionState UsbSessionState => this.session.UsbSessionState.ToUsbSessionState();

        public StorageDriveSessionState StorageDriveSessionState => this.session.StorageDriveSessionState.ToStorageDriveSessionState();

        public bool AutoConnectUsbOnInsert
        {
            get => this.session.AutoConnectUsbOnInsert;
            set => this.session.AutoConnectUsbOnInsert = value;
        }

        public void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList)
        {
            this.session.SetAutoConnectUsbDevicesOnInsert(vidpidList);
        }

        public bool AllowDisplayScaling { set => session.AllowDisplayScaling = value; }

        public bool AutoConnectUsbOnStartup
        {
            get => this.session.AutoConnectUsbOnStartup;
            set => this.session.AutoConnectUsbOnStartup = value;
        }

        public void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList)
        {
            this.session.SetAutoConnectUsbDevicesOnStartup(vidpidList);
        }

        public bool HasRemotableContent => this.session.HasRemotableContent;

        /// <summary>
        /// True only when the session is past prelaunch and has something to show. For example, a
        /// prelaunched session that has content still reports false.
        /// </summary>
        public bool IsMeaningful => !session.InPrelaunchMode && session.HasRemotableContent;

        public bool InPrelaunchMode => session.InPrelaunchMode;

        public int LogoffAfterDisconnectMins => session.LogoffAfterDisconnectMins;

        public bool IsForeverSession => session.IsForeverSession;

        /// <summary>
        /// Non-desktop sessions always report support, and a desktop reports whatever the SDK says.
        /// For example, an application session whose SDK flag is false still yields true.
        /// </summary>
        public bool IsSyncToggleKeysSupported => !session.IsDesktop || session.IsSyncToggleKeysSupported;

        public bool IsMultiLaunchMode => session.IsMultiLaunchMode;

        /// <summary>
        /// True only for the Supported enum value; any other value reads as false.
        /// </summary>
        public bool IsRelativeMouseSupported => session.IsRelativeMouseSupported == ElbelixRelativeMouseSupport.Supported;

        public bool RelativeMouseEnabled
        {
            get => session.RelativeMouseEnabled;
            set => session.RelativeMouseEnabled = value;
        }

        public bool IsActivated => session.IsActivated;

        public bool IsFullscreen
        {
            get => session.IsFullscreen;
            set => session.IsFullscreen = value;
        }

        public bool IsMultimon
        {
            get => session.IsMultimon;
            set => session.IsMultimon = value;
        }

        public IList<int> Monitors
        {
            get => session.Monitors;
            set => session.Monitors = value;
        }

        /// <summary>
        /// A missing session and a false flag both read as false.
        /// </summary>
        public bool ScreenCaptureEnabled => session?.ScreenCaptureEnabled == true;

        public bool IsEnabled { set => session.SetSessionEnabled(value); }

        public void AddRedirectUrl(string url)
        {
            session.AddRedirectUrl(url);
        }

        /// <summary>
        /// The order matters here. Folder sharing is applied, and RDP settings are written onto the
        /// remote context, before the context is handed to the factory, so the connection is
        /// created with them in place. Returns true when the factory produced a connection object.
        /// </summary>
        public bool Connect(IPreference preference)
        {
            // ToList copies the preference's directories into the IList that
            // ApplyFolderRedirectionSetting takes. Its boolean result is not checked here, so a
            // policy that disables sharing does not stop the connect.
            ApplyFolderRedirectionSetting(preference.SharingAccessRemovable, preference.SharingDirectories.ToList());

            var remoteContext = session.CreateRemoteContext();

            SetupRdpSettings(remoteContext);

            this.remoteConnection = this.sessionConnectionFactory.CreateRemoteConnection(this, remoteContext);

            // Collaboration sessions fit the view to the viewer only when the server preference
            // sets that flag to true; a null server or an unset flag leaves fitting unchanged.
            if (IsCollaboration)
            {
                if (server?.ServerPreference.ShadowSessionFitToViewer == true)
                {
                    SetFitToViewer(true);
                }
            }

            // Desktop hotkeys are registered after the connection exists, and this wrapper is
            // passed in as the session they belong to.
            if (IsDesktop)
            {
                this.hotKeyService.RegisterDesktopHotKeys(this);
            }

            return remoteConnection != null;
        }

        /// <summary>
        /// Only asks the SDK session to disconnect; the subscription cleanup lives in the
        /// Disconnected event handler.
        /// </summary>
        public void Disconnect()
        {
            session?.Disconnect();
        }

        public void SetLocalIMEEnable(bool enabled)
        {
            session.SetLocalIMEEnable(enabled);
        }

        public void SetEnableWebRTCRedirection(bool enabled)
        {
            session.SetEnableWebRTCRedirection(enabled);
        }

        /// <summary>
        /// Returns false without calling the SDK when group policy disables sharing; a null
        /// DisableSharing counts as not disabled, because only an explicit true matches. Otherwise
        /// it builds one redirection item per folder path, in list order, and returns the SDK's
        /// result. An empty list yields a setting with no folders that still carries the
        /// removable-media flag.
        /// </summary>
        public bool ApplyFolderRedirectionSetting(bool autoAccessRemovable, IList<string> sharingFolders)
        {
            if (groupPolicies.DisableSharing == true)
            {
                return false;
            }

            var folderRedirectionSetting = new ElbelixFolderRedirectionSetting();
            folderRedirectionSetting.AllowAccessRemovable = autoAccessRemovable;
            foreach (var item in sharingFolders)
            {
                folderRedirectionSetting.FolderRedirectionList.Add(new ElbelixFolderRedirectionItem(item));
            }

            return session.ApplyFolderRedirectionSetting(folderRedirectionSetting);
        }

        public void SetGeolocationRedirectionEnabled(bool enabled)
        {
            session.SetGeolocationRedirectionEnabled(enabled);
        }

        /// <summary>
        /// Wraps each SDK device in a UsbDevice and returns a fresh list, which is empty when the
        /// SDK reports no devices.
        /// </summary>
        public List<IUsbDevice> EnumerateUsbDevices()
        {
            var usbDevices = new List<IUsbDevice>();
            foreach (var d in session.EnumerateUsbDevices())
            {
                usbDevices.Add(new UsbDevice(d));
            }

            return usbDevices;
        }

        /// <summary>
        /// Works like EnumerateUsbDevices, but wraps each SDK drive in a StorageDrive.
        /// </summary>
        public List<IStorageDrive> EnumerateStorageDrives()
        {
            var storageDrives = new List<IStorageDrive>();
            foreach (var d in session.EnumerateStorageDrives())
            {
                storageDrives.Add(new StorageDrive(d));
            }
            
            return storageDrives;
        }

        /// <summary>
        /// Builds an Allow or Deny result with a null token and hands it to the SDK; nothing is
        /// sent when the session is null.
        /// </summary>
        public void SetWebrtcSharingPerm(bool allowed)
        {
            var result = new ElbelixWebrtcSharingResult();
            result.permission = allowed ? ElbelixWebrtcSharingPerm.Allow : ElbelixWebrtcSharingPerm.Deny;
            result.token = null;

            session?.SetWebrtcSharingPerm(result);
        }

        /// <summary>
        /// Looks up the server entitlement whose Name equals this session's Name, taking the first
        /// match if several share that name. When none matches, it returns an empty string and
        /// never calls into an entitlement.
        /// </summary>
        public string GetJumpListIconWithPath()
        {
            IEntitlement entitlement = this.Server.GetEntitlements().FirstOrDefault(e => e.Name == this.Name);
            if (entitlement == null)
            {
                return string.Empty;
            }

            return entitlement.GetJumpListIconWithPath();
        }

        public void SetFitToViewer(bool fitToViewer)
        {
            session?.SetFitToViewer(fitToViewer);
        }

        /// <summary>
        /// Copies RDP group-policy values onto the remote context; for any other protocol it
        /// returns at once and leaves the context's own values in place. Each unset policy falls
        /// back to a default. GetValueOrDefault() yields the type's default, such as zero or false,
        /// and the overload with an argument yields that value. For example, an unset colour depth
        /// becomes 32.
        /// </summary>
        private void SetupRdpSettings(IElbelixRemoteContext remoteContext)
        {
            if(session.Protocol != ElbelixProtocol.RDP)
            {
                return;
            }

            remoteContext.RdpColorDepth = groupPolicies.RdpColorDepth.GetValueOrDefault(32);
            remoteContext.RdpAudioRedirectionMode = groupPolicies.RdpAudioRedirectionMode.GetValueOrDefault();
            // An unset keyboard hook mode falls back to 2 instead of the type default.
            remoteContext.RdpKeyboardHookMode = groupPolicies.RdpKeyboardHookMode.GetValueOrDefault(2);
            remoteContext.RdpBitmapCacheSize = groupPolicies.RdpBitmapCacheSize.GetValueOrDefault();
            remoteContext.RdpBitmapVirtualCacheSize = groupPolicies.RdpBitmapVirtualCacheSize.GetValueOrDefault();
            remoteContext.RdpBitmapVirtualCache16BppSize = groupPolicies.RdpBitmapVirtualCache16BppSize.GetValueOrDefault();
            remoteContext.RdpBitmapVirtualCache24BppSize = groupPolicies.RdpBitmapVirtualCache24BppSize.GetValueOrDefault();
            remoteContext.RdpBitmapVirtualCache32BppSize = groupPolicies.RdpBitmapVirtualCache32BppSize.GetValueOrDefault();
            remoteContext.RdpDisableWallpaper = groupPolicies.RdpDisableWallpaper.GetValueOrDefault();
            remoteContext.RdpDisableFullWindowDrag = groupPolicies.RdpDisableFullWindowDrag.GetValueOrDefault();
            remoteContext.RdpDisableMenuAnimations = groupPolicies.RdpDisableMenuAnimations.GetValueOrDefault();
            remoteContext.RdpDisableTheming = groupPolicies.RdpDisableTheming.GetValueOrDefault();
            remoteContext.RdpEnableEnhancedGraphics = groupPolicies.RdpEnableEnhancedGraphics.GetValueOrDefault();
            remoteContext.RdpDisableCursorShadow = groupPolicies.RdpDisableCursorShadow.GetValueOrDefault();
            // Settings given a true argument are on when their policy is unset, so only an
            // explicit false turns them off. Settings read without an argument are off unless the
            // policy sets them.
            remoteContext.RdpRedirectDrives = groupPolicies.RdpRedirectDrives.GetValueOrDefault(true);
            remoteContext.RdpAudioRedirectionEnable = groupPolicies.RdpAudioRedirectionEnable.GetValueOrDefault(true);
            remoteContext.RdpRedirectPrinters = groupPolicies.RdpRedirectPrinters.GetValueOrDefault(true);
            remoteContext.RdpRedirectPorts = groupPolicies.RdpRedirectPorts.GetValueOrDefault(true);
            remoteContext.RdpRedirectSmartCards = groupPolicies.RdpRedirectSmartCards.GetValueOrDefault(true);
            remoteContext.RdpRedirectClipboard = groupPolicies.RdpRedirectClipboard.GetValueOrDefault(true);
            remoteContext.RdpEnableCompression = groupPolicies.RdpEnableCompression.GetValueOrDefault(true);
            remoteContext.RdpShadowBitmap = groupPolicies.RdpShadowBitmap.GetValueOrDefault(true);
            remoteContext.RdpCachePersistenceActive = groupPolicies.RdpCachePersistenceActive.GetValueOrDefault();
            remoteContext.RdpRedirectPlugAndPlayDevices = groupPolicies.RdpRedirectPlugAndPlayDevices.GetValueOrDefault(true);
            remoteContext.RdpFontSmoothing = groupPolicies.RdpFontSmoothing.GetValueOrDefault(true);
            remoteContext.RdpDesktopComposition = groupPolicies.RdpDesktopComposition.GetValueOrDefault(true);
            remoteContext.RdpEnableAutoReconnect = groupPolicies.RdpEnableAutoReconnect.GetValueOrDefault();
            remoteContext.RdpRedirectAudioCapture = groupPolicies.RdpRedirectAudioCapture.GetValueOrDefault();
            remoteContext.RdpEnableCredSspSupport = groupPolicies.RdpEnableCredSspSupport.GetValueOrDefault();
        }

        /// <summary>
        /// Registers aggregator subscriptions, keeping their tokens, and attaches lambdas to the
        /// SDK session's events. Most lambdas forward to remoteConnection with ?., so events are
        /// dropped until Connect has created the connection object. Connected, Connecting, Loading
        /// and Disconnected also report to the session service. The lambdas capture the session
        /// parameter, which is the same object held in the field.
        /// </summary>
        private void AddEventHandlers(IElbelixSession session)
        {
            // ThreadOption.UIThread makes Prism invoke the handler on the UI thread, whatever
            // thread published the event.
            subscriptionTokens.Add(eventAggregator
                .GetEvent<RemoteResolutionChangedEvent>()
                .Subscribe(OnRemoteResolutionChanged, ThreadOption.UIThread));

            subscriptionTokens.Add(eventAggregator
                .GetEvent<RemoteDpiScalingChangedEvent>()
                .Subscribe(OnRemoteDpiScalingChanged, ThreadOption.UIThread));

            // Each instance listens for exactly one display event: applications for the
            // application display change, which carries no payload, and every other kind for
            // desktop layout changes.
            if (session.IsApplication)
            {
                subscriptionTokens.Add(eventAggregator
                .GetEvent<ApplicationDisplayChangedEvent>()
                .Subscribe(OnApplicationDisplayChanged, ThreadOption.UIThread));
            }
            else
            {
                subscriptionTokens.Add(eventAggregator
                .GetEvent<DesktopLayoutChangedEvent>()
                .Subscribe(OnDesktopLayoutChanged, ThreadOption.UIThread));
            }

            // On connect, the session service is told first. Then, for non-application sessions,
            // relative mouse is switched on when group policy sets EnableRelativeMouse to true; a
            // null value leaves it alone. Finally the connection object is notified.
            session.Connected.Handler += (s) =>
            {
                this.sessionService.SessionConnected(this);
                if (!session.IsApplication)
                {
                    if (groupPolicies.EnableRelativeMouse == true)
                    {
                        session.RelativeMouseEnabled = true;
                    }
                }
                this.remoteConnection?.OnConnected();
            };

            // Disposing the tokens ends aggregator delivery to this wrapper, and clearing the list
            // means a later disconnect finds it empty. The SDK event lambdas stay attached, and
            // Connect does not subscribe again.
            session.Disconnected.Handler += (error) =>
            {
                // Clear all event subscription tokens.
                foreach (SubscriptionToken token in subscriptionTokens)
                {
                    token.Dispose();
                }
                subscriptionTokens.Clear();

                // The service is notified before the connection, and both get the SDK error value
                // unchanged.
                this.sessionService.SessionDisconnected(this, error);
                this.remoteConnection?.OnDisconnected(error);
            };

            session.Connecting.Handler += (_) =>
            {
                this.sessionService.SessionConnecting(this);
            };

            session.Loading.Handler += (_) =>
            {
                this.sessionService.SessionLoading(this);
            };

            session.VisibilityChanged.Handler += (visible) =>
            {
                this.remoteConnection?.OnVisibilityChanged(visible);
            };

            session.GrabStateChanged.Handler += (grabbed) =>
            {
                this.remoteConnection?.OnGrabStateChanged(grabbed);
            };

            // The error code is not passed on; the connection only learns which kind of transfer
            // failed, Clipboard here and DnD for the drag-and-drop handlers below.
            session.FileCopyPasteError.Handler += (errorCode) =>
            {
                this.remoteConnection?.OnFileCopyError(FileCopyType.Clipboard);
            };

            session.FileCopyPasteProgress.Handler += (progress) =>
            {
                this.remoteConnection?.OnFileCopyProgress(FileCopyType.Clipboard, progress);
            };

            session.FileDragDropError.Handler += (errorCode) =>
            {
                this.remoteConnection?.OnFileCopyError(FileCopyType.DnD);
            };

            session.FileDragDropProgress.Handler += (progress) =>
            {
                this.remoteConnection?.OnFileCopyProgress(FileCopyType.DnD, progress);
            };

            session.FolderRedirectionReady.Handler += (mode) =>
            {
                this.remoteConnection?.OnFolderRedirectionReady(mode);
            };

            session.ScreenCaptureFunctionReady.Handler += (_) =>
            {
                this.remoteConnection?.OnScreenCaptureReady();
            };

            session.GeolocationRedirectionRequested.Handler += (_) =>
            {
                this.remoteConnection?.OnGeolocationRedirectionRequested();
            };

            // The request is wrapped, together with the SDK session, in a WebrtcSharingResponse
            // before it reaches the connection.
            session.WebrtcSharingPermRequested.Handler += (req) =>
            {
                this.remoteConnection?.OnWebrtcSharingPermRequested(new WebrtcSharingResponse(session, req));
            };

            // The SDK's sign-in window timeout is read when the event fires and is passed along
            // with the request.
            session.ShowAppSignInWindow.Handler += (req) =>
            {
                this.remoteConnection?.OnShowAppSignInWindow(req, session.AppSignInWindowTimeout);
            };

            session.NetworkQualitySettingEnableDisplayUpdate.Handler += (enableDisplay) =>
            {
                this.remoteConnection?.OnNetworkQualitySettingEnableDisplayUpdate(enableDisplay);
            };

            session.NetworkQualitySettingIntervalUpdate.Handler += (interval) =>
            {
                this.remoteConnection?.OnNetworkQualitySettingIntervalUpdate(interval);
            };

            // Reconnecting and Reconnected handlers are attached only when the session is a
            // desktop.
            if (session.IsDesktop)
            {
                session.Reconnecting.Handler += (_) =>
                {
                    this.remoteConnection?.OnReconnecting();
                };

                session.Reconnected.Handler += (_) =>
                {
                    this.remoteConnection?.OnReconnected();
                };
            }

            // Hooked hotkeys go to the hotkey service rather than to the connection, with this
            // wrapper passed as the session that raised them.
            session.HookedHotKeyPressed.Handler += (hotkey) =>
            {
                this.hotKeyService?.HotKeyPressed(this, hotkey.key, hotkey.modifier);
            };

            session.NetworkQualityUpdated.Handler += (networkQuality) =>
            {
                this.remoteConnection?.OnNetworkQualityUpdated(networkQuality);
            };
        }

        /// <summary>
        /// Acts only when this wrapper is a desktop and the event names a non-application
        /// entitlement with the same Id; for example, a layout change for another desktop returns
        /// early. Otherwise the connection gets the new layout and custom size, and then the SDK
        /// session is told that the display changed.
        /// </summary>
        private void OnDesktopLayoutChanged(DesktopLayoutChangedEventArgs args)
        {
            if (!IsDesktop || args.Entitlement.IsApplication || args.Entitlement.Id != session.Id)
            {
                return;
            }

            remoteConnection?.OnDisplayLayoutChanged(args.DesktopLayout, args.CustomWidth, args.CustomHeight, null);
            session.DisplayChanged();
        }

        /// <summary>
        /// The event carries no payload, so there is no Id to match, and every application session
        /// that receives it reacts. The guard repeats the check made at subscription time.
        /// </summary>
        private void OnApplicationDisplayChanged()
        {
            if (!IsApplication)
            {
                return;
            }

            // Applications always use MultiMonitor with zero custom size.
            remoteConnection?.OnDisplayLayoutChanged(DesktopLayout.MultiMonitor, 0, 0, null);
            session.DisplayChanged();
        }

        /// <summary>
        /// Only entitlements that are neither applications nor collaboration sessions, and whose Id
        /// matches this session's Id, reach the SDK; anything else returns early.
        /// </summary>
        private void OnRemoteResolutionChanged(RemoteResolutionChangedEventArgs args)
        {
            if (args.Entitlement.IsApplication || args.Entitlement.IsCollaboration || args.Entitlement.Id != session.Id)
            {
                return;
            }

            session?.RemoteResolutionChanged(args.Width, args.Height);
        }

        /// <summary>
        /// Uses the same filter as resolution changes, but forwards the new DPI value.
        /// </summary>
        private void OnRemoteDpiScalingChanged(RemoteDpiScalingChangedEventArgs args)
        {
            if (args.Entitlement.IsApplication || args.Entitlement.IsCollaboration || args.Entitlement.Id != session.Id)
            {
                return;
            }

            session?.RemoteDpiScalingChanged(args.DPI);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing. The SDK session is disposed only when
        /// disposing is true and that object implements IDisposable.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                (this.session as IDisposable)?.Dispose();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Passes the ToggleKey value to the SDK as its underlying integer.
        /// </summary>
        public void SetAutoSyncToggleKeysMode(ToggleKey toggleKeys)
        {
            session.SetAutoSyncToggleKeysMode((int)toggleKeys);
        }

        public void AddHookedHotKey(uint key, uint modifier)
        {
            this.session?.RegisterHookedHotKey(key, modifier);
        }

        public void SwitchTo()
        {
            this.remoteConnection?.OnSwitchTo();
        }

        public void RequestGrab(uint delayMS)
        {
            this.session?.RequestGrab(delayMS);
        }

        public void RequestUngrab()
        {
            this.session?.RequestUngrab();
        }

        public void Minimize()
        {
            this.remoteConnection.OnMinimize();
        }

        public void SetActivated(bool activated)
        {
            this.session?.SetActivated(activated);
        }

        public void DisplayChanged()
        {
            this.session?.DisplayChanged();
        }

        public void WorkAreaChanged()
        {
            this.session?.WorkAreaChanged();
        }

        public void SendCAD()
        {
            this.session?.SendCAD();
        }

        public void SendScreenCapture()
        {
            this.session?.SendScreenCapture();
        }

        public void Logoff()
        {
            this.session?.Logoff();
        }

        public void Reset()
        {
            this.session?.Reset();
        }

        public void Restart()
        {
            this.session?.Restart();
        }

        public void CancelFileCopyPaste()
        {
            this.session?.CancelFileCopyPaste();
        }

        public void CancelFileDragDrop()
        {
            this.session?.CancelFileDragDrop();
        }
    }
}

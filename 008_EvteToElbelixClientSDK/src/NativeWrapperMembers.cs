/*
 * The wrappers' missing members tied to native handles: constructors over a native block, the
 * server's, session's and USB device's callback registration, and the release routines their
 * Dispose calls. ElbelixServer
 * takes over the block it is given (the one NativeMethods.Client_CreateServer returns); the others
 * are built over blocks an event hands in for the time of the callback, so they take their own copy.
 */
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixServer
    {
        /// <summary>
        /// Wraps the server and registers OnEventCallback as its event callback, so native events
        /// reach the events of this object.
        /// </summary>
        public unsafe ElbelixServer(NativeTypes.SizedBlock16AP* server)
        {
            mServer = new NativeServerHandle().op_Assign(server);
            mEventCallback = new ServerEventCallback(OnEventCallback);
            mEventCallback.set_Token(NativeMethods.Server_SetEventCallback(mServer.op_MemberSelection(), mEventCallback.op_Implicit(), null));
        }

        /// <summary>Unregisters the event callback; the server handle itself goes with mServer.</summary>
        private void ReleaseNativeResources()
        {
            mEventCallback?.Dispose();
            mEventCallback = null;
        }
    }

    internal partial class ElbelixSession
    {
        public unsafe ElbelixSession(NativeTypes.SizedBlock16AQ* session)
        {
            mSession = new NativeSessionHandle().op_Assign(Module1.Block_Copy(session));
            mEventCallback = new SessionEventCallback(OnEventCallback);
            mEventCallback.set_Token(NativeMethods.Session_SetEventCallback(mSession.op_MemberSelection(), mEventCallback.op_Implicit(), null));
        }

        private void ReleaseEventCallback()
        {
            mEventCallback?.Dispose();
            mEventCallback = null;
        }
    }

    internal partial class ElbelixEntitlement
    {
        public unsafe ElbelixEntitlement(NativeTypes.SizedBlock16AN* launchItem)
        {
            mLaunchItem = new NativeEntitlementHandle().op_Assign(Module1.Block_Copy(launchItem));
        }
    }

    internal partial class ElbelixRemoteContext
    {
        public unsafe ElbelixRemoteContext(ElbelixSession session)
        {
            mElbelixSession = session;
            mRemoteContext.op_Assign(Interop.RemoteContext_Create());
        }
    }

    internal partial class ElbelixInstallationInfo
    {
        public unsafe ElbelixInstallationInfo(_CdkInstallationInfo* info)
        {
            mId = new ManagedString(info->Id).UTF8();
            mInstalledVersion = new ManagedString(info->InstalledVersion).UTF8();
            mUpToDate = info->UpToDate != 0;
        }
    }

    public partial class ElbelixShortcuts
    {
        internal unsafe ElbelixShortcuts(NativeTypes.SizedBlock16AA* shortcuts)
            : this(Interop.Shortcuts_GetAll(shortcuts))
        {
        }
    }

    partial class ElbelixRunningApplication
    {
        public unsafe ElbelixRunningApplication(NativeTypes.SizedBlock16AO* application)
        {
            mRunningApp = new RunningApplicationHandle().op_Assign(Module1.Block_Copy(application));
        }
    }

    public partial class ElbelixRdpSettings
    {
        /// <summary>Reads and writes the settings block in place; the session owns the block.</summary>
        public unsafe ElbelixRdpSettings(NativeTypes.RdpSettingsBlock* settings)
        {
            mSettings = new gz(settings);
        }
    }

    public partial class ElbelixUsbDevice
    {
        /// <summary>
        /// Wraps the device and registers OnEventCallback as one of its event callbacks, so its
        /// Connected and Disconnected are raised when the device is shared or unshared.
        /// </summary>
        public unsafe ElbelixUsbDevice(NativeTypes.SizedBlock16AS* device)
        {
            mUsbDevice = new UsbDeviceHandle().op_Assign(Module1.Block_Copy(device));
            mEventCallback = new UsbEventCallback(OnEventCallback);
            mEventCallback.set_Token(Interop.UsbDevice_AddEventCallback(mUsbDevice.op_MemberSelection(), mEventCallback.GetFunction(), null));
        }

        private unsafe int OnEventCallback(NativeTypes.SizedBlock16AS* usbDevice, HzEvent @event, void* args, ulong argSize, void* clientData)
        {
            switch (@event)
            {
                case HzEvent.EventUsbDeviceConnected:
                    Connected.Raise(this);
                    break;
                case HzEvent.EventUsbDeviceDisconnected:
                    Disconnected.Raise(this);
                    break;
            }
            return 0;
        }

        private void ReleaseEventCallback()
        {
            mEventCallback?.Dispose();
            mEventCallback = null;
        }
    }

    public partial class ElbelixClientUpdater
    {
        /// <summary>The update server answered; the updater has no event for that, its actions report on their own.</summary>
        private void OnConnected()
        {
        }
    }
}

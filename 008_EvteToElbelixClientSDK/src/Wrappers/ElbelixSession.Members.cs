/*
 * The IElbelixSession members that ElbelixSession.cs leaves out, in the same pattern: each one calls
 * the native layer once with the session pointer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixSession
    {
        public virtual unsafe bool CanReset
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Each read asks the native session again and nothing is cached here, so two reads
                // can differ. The pointer is fetched through mSession on every call. GC.KeepAlive
                // then keeps this wrapper reachable until the native call has returned, so the
                // object holding mSession cannot be collected while native code still uses the
                // pointer. Every member below follows this pattern.
                bool result = Interop.Session_CanReset(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanRestart
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_CanRestart(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Read-only size, rebuilt from native values on each read; RemoteResolution and
        /// InitialViewSize below work the same way.
        /// </summary>
        public virtual unsafe ElbelixSize InitialDisplaySize
        {
            get
            {
                int width, height;
                // Native code writes width and height through the addresses of two stack locals.
                // If it writes 1920 and 1080, the result is ElbelixSize(1920, 1080).
                Interop.Session_GetInitialDisplaySize(mSession.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Explicit implementation, so it is reachable only through an IElbelixSession reference;
        /// code holding an ElbelixSession sees the class's own IsFullscreen instead.
        /// </summary>
        unsafe bool IElbelixSession.IsFullscreen
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The getter goes straight to the native session rather than reading the class's
                // own IsFullscreen member.
                bool result = Interop.Session_IsFullScreen(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The class's own IsFullscreen sets; the interface reads it too.
                IsFullscreen = value;
            }
        }

        /// <summary>
        /// Same split as IsFullscreen: reads go to the native session, writes go through the
        /// class's own member.
        /// </summary>
        unsafe bool IElbelixSession.IsMultimon
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsMultiMon(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                // The class's own IsMultimon sets; the interface reads it too.
                IsMultimon = value;
            }
        }

        /// <summary>
        /// Write-only: with no getter, the locked state cannot be read back through this wrapper.
        /// </summary>
        public virtual unsafe bool RemoteResolutionLocked
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetRemoteResolutionLocked(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe int LocalDpi
        {
            get
            {
                // Asks the native session each time instead of returning the last value passed to
                // the setter.
                int result = Interop.Session_GetLocalDpi(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.Session_SetLocalDpi(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool InPrelaunchMode
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsInPrelaunchMode(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Write-only like RemoteResolutionLocked, so callers cannot query the current MMR setting
        /// here.
        /// </summary>
        public virtual unsafe bool ClientEnableMMR
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetClientEnableMMR(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// A single on/off flag, separate from SetAutoConnectUsbDevicesOnStartup, which takes a
        /// list of vendor and product ids.
        /// </summary>
        public virtual unsafe bool AutoConnectUsbOnStartup
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsAutoConnectUsbOnStartup(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetAutoConnectUsbOnStartup(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool AutoConnectUsbOnInsert
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsAutoConnectUsbOnInsert(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetAutoConnectUsbOnInsert(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool AllowDisplayScaling
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsDisplayScalingAllowed(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Interop.Session_SetDisplayScalingAllowed(mSession.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool IsShadow
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsShadow(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }
        public virtual unsafe ElbelixSize RemoteResolution
        {
            get
            {
                int width, height;
                Interop.Session_GetRemoteResolution(mSession.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The getter returns a fresh managed copy. Changing that list does not reach the native
        /// session; assign the property again to apply changes.
        /// </summary>
        public virtual unsafe IList<int> Monitors
        {
            get
            {
                int count;
                // Native code reports how many ints the returned pointer holds through count, and
                // the loop reads exactly that many.
                int* monitors = Interop.Session_GetMonitors(mSession.op_MemberSelection(), &count);
                // The capacity is count, so a count of zero gives an empty list.
                List<int> result = new List<int>(count);
                for (int i = 0; i < count; i++)
                    result.Add(monitors[i]);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // A null value is passed as a null array. Otherwise any IList is copied to an
                // int[]; for example {2, 0} becomes new int[] {2, 0}.
                Interop.Session_SetMonitors(mSession.op_MemberSelection(), value == null ? null : new List<int>(value).ToArray());
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Each application wraps its own block to the native running application.
        /// </summary>
        public virtual unsafe List<IElbelixRunningApplication> RunningApplications
        {
            get
            {
                int count;
                // The native call returns an array of count pointers, one per running application.
                NativeTypes.SizedBlock16AO** applications = Interop.Session_GetRunningApplications(mSession.op_MemberSelection(), &count);
                List<IElbelixRunningApplication> result = new List<IElbelixRunningApplication>(count);
                // Each wrapper takes the pointer exactly as returned. EnumerateStorageDrives, by
                // contrast, copies each block first.
                for (int i = 0; i < count; i++)
                    result.Add(new ElbelixRunningApplication(applications[i]));
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The settings object reads and writes the session's native RDP settings in place.
        /// </summary>
        public virtual unsafe ElbelixRdpSettings RdpSettings
        {
            get
            {
                // Every read builds a new ElbelixRdpSettings around the pointer the native session
                // returns; two reads give two distinct wrapper objects.
                ElbelixRdpSettings result = new ElbelixRdpSettings(Interop.Session_GetRdpSettings(mSession.op_MemberSelection()));
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual ElbelixEventT<IElbelixSession> SwitchedTo
        {
            get
            {
                // Passes mSwitchedTo by reference so GetEvent can work on the field itself. This
                // keeps every read tied to the same stored field.
                ElbelixEventT<IElbelixSession> result = ElbelixEventT<IElbelixSession>.GetEvent(ref mSwitchedTo);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the display window the native layer made under parentWnd; the session reports
        /// through its events once it is established.
        /// </summary>
        public unsafe virtual IntPtr Connect(IntPtr parentWnd, int width, int height)
        {
            // parentWnd is reinterpreted as a native window pointer, so IntPtr.Zero reaches native
            // code as a null pointer.
            HWND__* window = Interop.Session_Connect(mSession.op_MemberSelection(), (HWND__*)parentWnd, width, height);
            GC.KeepAlive(this);
            // The native window pointer is handed back as an IntPtr without any check, so a null
            // result arrives as IntPtr.Zero.
            return (IntPtr)window;
        }

        public unsafe virtual void Disconnect()
        {
            Interop.Session_Disconnect(mSession.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe virtual void AddRedirectUrl(string url)
        {
            Interop.Session_AddRedirectUrl(mSession.op_MemberSelection(), url);
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe virtual bool ApplyFolderRedirectionSetting(ElbelixFolderRedirectionSetting setting)
        {
            // Returns the native result unchanged; this wrapper adds no handling of its own for a
            // false result.
            bool result = Interop.Session_ApplyFolderRedirectionSetting(mSession.op_MemberSelection(), setting);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual void SetWebrtcSharingPerm(ElbelixWebrtcSharingResult result)
        {
            // A null result is sent as Undefined with a null token. Otherwise its permission is
            // cast to int and sent together with its token.
            Interop.Session_SetWebrtcSharingPerm(mSession.op_MemberSelection(), result == null ? (int)ElbelixWebrtcSharingPerm.Undefined : (int)result.permission, result?.token);
            GC.KeepAlive(this);
        }

        public unsafe virtual void ShowRedirectVideoPlayer([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            Interop.Session_ShowRedirectVideoPlayer(mSession.op_MemberSelection(), visible);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Each device wraps its own block to the native USB device.
        /// </summary>
        public unsafe virtual List<IElbelixUsbDevice> EnumerateUsbDevices()
        {
            int count;
            NativeTypes.SizedBlock16AS** devices = Interop.Session_EnumUsbDevices(mSession.op_MemberSelection(), &count);
            List<IElbelixUsbDevice> result = new List<IElbelixUsbDevice>(count);
            // Like RunningApplications, each device wrapper takes the returned pointer directly.
            for (int i = 0; i < count; i++)
                result.Add(new ElbelixUsbDevice(devices[i]));
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList)
        {
            int[] vendorIds, productIds;
            // SplitVidPid returns two arrays through out parameters, which are passed to the
            // native call side by side.
            ElbelixEntitlement.SplitVidPid(vidpidList, out vendorIds, out productIds);
            Interop.Session_SetAutoConnectUsbDevicesOnStartup(mSession.op_MemberSelection(), vendorIds, productIds);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList)
        {
            int[] vendorIds, productIds;
            ElbelixEntitlement.SplitVidPid(vidpidList, out vendorIds, out productIds);
            // Identical to the startup variant above except for the native entry point it calls.
            Interop.Session_SetAutoConnectUsbDevicesOnInsert(mSession.op_MemberSelection(), vendorIds, productIds);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Each drive wraps its own block to the native storage drive.
        /// </summary>
        public unsafe virtual List<IElbelixStorageDrive> EnumerateStorageDrives()
        {
            int count;
            NativeTypes.SizedBlock16AR** drives = Interop.Session_EnumStorageDrives(mSession.op_MemberSelection(), &count);
            List<IElbelixStorageDrive> result = new List<IElbelixStorageDrive>(count);
            for (int i = 0; i < count; i++)
                result.Add(new ElbelixStorageDrive(new StorageDriveHandle().op_Assign(Module1.Block_Copy(drives[i]))));
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe ElbelixSize InitialViewSize
        {
            get
            {
                int width, height;
                Interop.Session_GetInitialViewSize(mSession.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsActivated
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsActivated(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool ScreenCaptureEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Interop.Session_IsScreenCaptureEnabled(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe int AppSignInWindowTimeout
        {
            get
            {
                int result = Interop.Session_GetAppSignInWindowTimeout(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixSessionDisconnectedReason DisconnectedReason
        {
            get
            {
                // The native int is cast straight to the enum, so a number the enum does not name
                // still comes back as that numeric enum value.
                var result = (ElbelixSessionDisconnectedReason)Interop.Session_GetDisconnectedReason(mSession.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe virtual void SetEnableWebRTCRedirection([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            Interop.Session_SetEnableWebRTCRedirection(mSession.op_MemberSelection(), enabled);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The native session behind this wrapper, for native calls made on its behalf by other
        /// wrappers (a USB device redirected to it).
        /// </summary>
        internal unsafe evteto.elbelix.client.@internal.Session* NativeSession()
        {
            // Hands out the raw native pointer.
            evteto.elbelix.client.@internal.Session* result = mSession.op_MemberSelection();
            // This KeepAlive covers only this method. A caller that keeps using the pointer must
            // keep the wrapper alive itself, as ElbelixUsbDevice.ConnectTo does with
            // GC.KeepAlive(target).
            GC.KeepAlive(this);
            return result;
        }
    }
}

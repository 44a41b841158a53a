/*
 * The IElbelixEntitlement members that ElbelixEntitlement.cs leaves out, in the same pattern:
 * each one calls the native launch item once, converting strings with ManagedString and passing
 * secrets as a short-lived native copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixEntitlement
    {
        /// <summary>
        /// Asks the native launch item for its name as a UTF-8 pointer and converts it. A null
        /// pointer becomes a null string, because Marshal.PtrToStringUTF8 returns null for it.
        /// </summary>
        public virtual unsafe string Name
        {
            get
            {
                string result = new ManagedString(Interop.LaunchItem_GetName(mLaunchItem.op_MemberSelection())).UTF8();
                // Keeps this wrapper, which owns mLaunchItem and so the native block, reachable
                // until the native call has returned. Without it, the wrapper could be collected
                // while the block is still being read.
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe string Id
        {
            get
            {
                string result = new ManagedString(Interop.LaunchItem_GetId(mLaunchItem.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsDesktop
        {
            // The native bool comes back as a single byte (I1), not as a four-byte Win32 BOOL.
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsDesktop(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsApplication
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsApplication(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsApplicationSession
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsApplicationSession(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Write-only. The SecureString is copied into unmanaged UTF-16 memory and passed as char*.
        /// A null value passes a null pointer.
        /// </summary>
        public virtual unsafe SecureString SamlArtifact
        {
            set
            {
                IntPtr secret = SecretToNative(value);
                try
                {
                    Interop.LaunchItem_SetSamlArtifact(mLaunchItem.op_MemberSelection(), (char*)secret);
                }
                finally
                {
                    // The finally block frees and zeroes the unmanaged copy even when the native
                    // call throws, so the secret never outlives the call.
                    FreeNativeSecret(secret);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Handled the same way as SamlArtifact: a short-lived unmanaged UTF-16 copy, with null
        /// passing a null pointer.
        /// </summary>
        public virtual unsafe SecureString LaunchContext
        {
            set
            {
                IntPtr secret = SecretToNative(value);
                try
                {
                    Interop.LaunchItem_SetLaunchContext(mLaunchItem.op_MemberSelection(), (char*)secret);
                }
                finally
                {
                    FreeNativeSecret(secret);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Reads the native flag through LaunchItem_HasRemotableAssets, under the property name as
        /// it stands.
        /// </summary>
        public virtual unsafe bool HasRemotableAssests
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_HasRemotableAssets(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanPreLaunch
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_CanPreLaunch(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanLogoff
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_CanLogoff(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanReset
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_CanReset(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanRestart
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_CanRestart(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool CanAutoConnect
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_CanAutoConnect(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsCollaboration
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsCollaboration(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe bool IsMultiLaunchMode
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsMultiLaunchMode(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            // The setter passes value to the native layer as one byte, matching the getter's I1
            // marshalling.
            [param: MarshalAs(UnmanagedType.I1)]
            set
            {
                Interop.LaunchItem_SetMultiLaunchMode(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe ElbelixAppMultiSessionMode AppMultiSessionMode
        {
            get
            {
                // The native int is cast straight to the enum with no range check. A number with
                // no named member still comes through as an unnamed enum value rather than
                // failing.
                ElbelixAppMultiSessionMode result = (ElbelixAppMultiSessionMode)Interop.LaunchItem_GetAppMultiSessionMode(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixProtocol DefaultProtocol
        {
            get
            {
                ElbelixProtocol result = (ElbelixProtocol)Interop.LaunchItem_GetDefaultProtocol(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixDesktopLayout DesktopLayout
        {
            get
            {
                ElbelixDesktopLayout result = (ElbelixDesktopLayout)Interop.LaunchItem_GetDesktopLayout(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // The enum goes to the native layer as its underlying int, the reverse of the
                // getter's cast.
                Interop.LaunchItem_SetDesktopLayout(mLaunchItem.op_MemberSelection(), (int)value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe ElbelixProtocol PreferredProtocol
        {
            get
            {
                ElbelixProtocol result = (ElbelixProtocol)Interop.LaunchItem_GetPreferredProtocol(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.LaunchItem_SetPreferredProtocol(mLaunchItem.op_MemberSelection(), (int)value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe ElbelixSize ViewSize
        {
            get
            {
                // The native call writes both numbers through these stack addresses. For example,
                // if it writes 1920 and 1080, the result is ElbelixSize(1920, 1080).
                int width, height;
                Interop.LaunchItem_GetViewSize(mLaunchItem.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // Width and height are passed as two separate ints, not as a struct.
                Interop.LaunchItem_SetViewSize(mLaunchItem.op_MemberSelection(), value.Width, value.Height);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This is an explicit interface implementation. Reading it goes to the native launch item
        /// directly, while writing it forwards to the class's own IsFavorite member.
        /// </summary>
        unsafe bool IElbelixEntitlement.IsFavorite
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsFavorite(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.I1)]
            set
            {
                // The class's own IsFavorite sets; the interface reads it too.
                IsFavorite = value;
            }
        }

        public virtual unsafe bool AutoConnectUsbOnStartup
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsAutoConnectUsbOnStartup(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.I1)]
            set
            {
                Interop.LaunchItem_SetAutoConnectUsbOnStartup(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool AutoConnectUsbOnInsert
        {
            [return: MarshalAs(UnmanagedType.I1)]
            get
            {
                bool result = Interop.LaunchItem_IsAutoConnectUsbOnInsert(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.I1)]
            set
            {
                Interop.LaunchItem_SetAutoConnectUsbOnInsert(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Reads and writes the same way as ViewSize, through two ints, but with the native
        /// preferred-resolution pair.
        /// </summary>
        public virtual unsafe ElbelixSize PreferredRemoteResolution
        {
            get
            {
                int width, height;
                Interop.LaunchItem_GetPreferredRemoteResolution(mLaunchItem.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.LaunchItem_SetPreferredRemoteResolution(mLaunchItem.op_MemberSelection(), value.Width, value.Height);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Has the same two-int shape as PreferredRemoteResolution, but calls the native
        /// remote-resolution getter and setter.
        /// </summary>
        public virtual unsafe ElbelixSize RemoteResolution
        {
            get
            {
                int width, height;
                Interop.LaunchItem_GetRemoteResolution(mLaunchItem.op_MemberSelection(), &width, &height);
                ElbelixSize result = new ElbelixSize(width, height);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.LaunchItem_SetRemoteResolution(mLaunchItem.op_MemberSelection(), value.Width, value.Height);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The DPI value passes through unchanged in both directions. No scaling or validation
        /// happens here.
        /// </summary>
        public virtual unsafe int RemoteSystemDPI
        {
            get
            {
                int result = Interop.LaunchItem_GetRemoteSystemDpi(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.LaunchItem_SetRemoteSystemDpi(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe int PreferredRemoteSystemDPI
        {
            get
            {
                int result = Interop.LaunchItem_GetPreferredRemoteSystemDpi(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                Interop.LaunchItem_SetPreferredRemoteSystemDpi(mLaunchItem.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Like Name, this returns null when the native layer returns a null pointer.
        /// </summary>
        public virtual unsafe string OriginId
        {
            get
            {
                string result = new ManagedString(Interop.LaunchItem_GetOriginId(mLaunchItem.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe string SessionId
        {
            get
            {
                string result = new ManagedString(Interop.LaunchItem_GetSessionId(mLaunchItem.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// This is a plain cast of the native int, so a value outside Unknown, Disconnected and
        /// Connected is kept as an unnamed enum value.
        /// </summary>
        public virtual unsafe ElbelixEntitlementConnectionState ConnectionState
        {
            get
            {
                ElbelixEntitlementConnectionState result = (ElbelixEntitlementConnectionState)Interop.LaunchItem_GetConnectionState(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixSource Source
        {
            get
            {
                ElbelixSource result = (ElbelixSource)Interop.LaunchItem_GetSource(mLaunchItem.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }
        /// <summary>
        /// Hands out this entitlement's own native block (the argument is not used), so that
        /// native calls such as a server's Launch can be given the launch item.
        /// </summary>
        public virtual unsafe NativeTypes.SizedBlock16AN* this[NativeTypes.SizedBlock16AN* src]
        {
            get
            {
                // Returns the pointer that mLaunchItem holds. The handle keeps owning that block,
                // so the pointer is only usable while this entitlement is alive.
                NativeTypes.SizedBlock16AN* result = mLaunchItem.Get();
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe ElbelixProtocol[] SupportedProtocols
        {
            get
            {
                // The native call returns an int array and writes its length into count. Each
                // element is cast to the enum in a new managed array, so a count of 2 with {a, b}
                // gives a two-element array in the same order, and 0 gives an empty array.
                int count;
                int* protocols = Interop.LaunchItem_GetSupportedProtocols(mLaunchItem.op_MemberSelection(), &count);
                ElbelixProtocol[] result = new ElbelixProtocol[count];
                for (int i = 0; i < count; i++)
                    result[i] = (ElbelixProtocol)protocols[i];
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe IList<int> Monitors
        {
            get
            {
                // Copies the native int array into a new list sized to count, so changing the
                // returned list does not change the launch item. Setting the property is the only
                // way to update it.
                int count;
                int* monitors = Interop.LaunchItem_GetMonitors(mLaunchItem.op_MemberSelection(), &count);
                List<int> result = new List<int>(count);
                for (int i = 0; i < count; i++)
                    result.Add(monitors[i]);
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // A null value passes a null array. Otherwise the list is copied into an int
                // array, so [1, 2] is sent as int[] { 1, 2 }.
                Interop.LaunchItem_SetMonitors(mLaunchItem.op_MemberSelection(), value == null ? null : new List<int>(value).ToArray());
                GC.KeepAlive(this);
            }
        }

        public unsafe virtual void AddRedirectUrl(string url)
        {
            // Adds one URL per call, so calling twice sends two separate native calls.
            Interop.LaunchItem_AddRedirectUrl(mLaunchItem.op_MemberSelection(), url);
            GC.KeepAlive(this);
        }

        public unsafe virtual string[] GetRedirectUrls()
        {
            int count;
            // The native layer returns an array of UTF-8 string pointers and its length. Each
            // pointer is converted in order, and a null entry becomes a null string in the result.
            sbyte** urls = Interop.LaunchItem_GetRedirectUrls(mLaunchItem.op_MemberSelection(), &count);
            string[] result = new string[count];
            for (int i = 0; i < count; i++)
                result[i] = new ManagedString(urls[i]).UTF8();
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual void SetFilePathList(string[] filePaths)
        {
            // The whole array is handed over in one call.
            Interop.LaunchItem_SetFilePathList(mLaunchItem.op_MemberSelection(), filePaths);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetAppCommandLine(string appCmdLine)
        {
            Interop.LaunchItem_SetAppCommandLine(mLaunchItem.op_MemberSelection(), appCmdLine);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetMachineName(string machineName)
        {
            Interop.LaunchItem_SetMachineName(mLaunchItem.op_MemberSelection(), machineName);
            GC.KeepAlive(this);
        }

        public unsafe virtual string GetAppPreferredIcon()
        {
            string result = new ManagedString(Interop.LaunchItem_GetAppPreferredIcon(mLaunchItem.op_MemberSelection())).UTF8();
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual string GetJumpListIconWithPath()
        {
            string result = new ManagedString(Interop.LaunchItem_GetJumpListIconWithPath(mLaunchItem.op_MemberSelection())).UTF8();
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe virtual bool CreateShortcuts(ElbelixShortcutLocation locations)
        {
            // The locations value goes to the native layer as its underlying int. The returned
            // bool is the native call's own success flag.
            bool result = Interop.LaunchItem_CreateShortcuts(mLaunchItem.op_MemberSelection(), (int)locations);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Devices go to the native layer as two parallel arrays: vendor ids and product ids.
        /// </summary>
        public unsafe virtual void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList)
        {
            int[] vendorIds, productIds;
            // Turns the set into two arrays of equal length that are paired by index. For example,
            // {(1, 2), (3, 4)} gives vendorIds {1, 3} and productIds {2, 4}, or {3, 1} and {4, 2}
            // in the set's enumeration order, with the pairs never split.
            SplitVidPid(vidpidList, out vendorIds, out productIds);
            Interop.LaunchItem_SetAutoConnectUsbDevicesOnStartup(mLaunchItem.op_MemberSelection(), vendorIds, productIds);
            GC.KeepAlive(this);
        }

        public unsafe virtual void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList)
        {
            int[] vendorIds, productIds;
            // Uses the same split as the startup list, so a null set sends two empty arrays.
            SplitVidPid(vidpidList, out vendorIds, out productIds);
            Interop.LaunchItem_SetAutoConnectUsbDevicesOnInsert(mLaunchItem.op_MemberSelection(), vendorIds, productIds);
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe virtual bool IsItemInEntitlementFolder(string name)
        {
            // The folder name is passed as given, and the answer is the native call's bool.
            bool result = Interop.LaunchItem_IsInFolder(mLaunchItem.op_MemberSelection(), name);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe virtual IList<string> GetEntitlementFolders()
        {
            int count;
            // Same conversion as GetRedirectUrls, but into a list with capacity count instead of
            // an array.
            sbyte** folders = Interop.LaunchItem_GetFolders(mLaunchItem.op_MemberSelection(), &count);
            List<string> result = new List<string>(count);
            for (int i = 0; i < count; i++)
                result.Add(new ManagedString(folders[i]).UTF8());
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        public unsafe virtual bool SupportFolders()
        {
            // Passes the native capability flag through as it is.
            bool result = Interop.LaunchItem_SupportFolders(mLaunchItem.op_MemberSelection());
            GC.KeepAlive(this);
            return result;
        }

        internal static void SplitVidPid(HashSet<Tuple<int, int>> vidpidList, out int[] vendorIds, out int[] productIds)
        {
            // A null set counts as empty, so both arrays are still created with length 0 rather
            // than left null.
            int count = vidpidList == null ? 0 : vidpidList.Count;
            vendorIds = new int[count];
            productIds = new int[count];
            int i = 0;
            if (vidpidList != null)
            {
                foreach (Tuple<int, int> vidpid in vidpidList)
                {
                    // Both arrays are written at the same index i, which keeps each vendor id next
                    // to its own product id.
                    vendorIds[i] = vidpid.Item1;
                    productIds[i] = vidpid.Item2;
                    i++;
                }
            }
        }

        private static IntPtr SecretToNative(SecureString secret)
        {
            // A null secret maps to IntPtr.Zero. Anything else becomes a fresh unmanaged UTF-16
            // copy, and the caller must give that copy back to FreeNativeSecret.
            return secret == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(secret);
        }

        private static void FreeNativeSecret(IntPtr secret)
        {
            // Zero is skipped, which matches what SecretToNative returns for a null secret.
            // ZeroFreeGlobalAllocUnicode clears the characters before freeing the memory.
            if (secret != IntPtr.Zero)
                Marshal.ZeroFreeGlobalAllocUnicode(secret);
        }
    }
}

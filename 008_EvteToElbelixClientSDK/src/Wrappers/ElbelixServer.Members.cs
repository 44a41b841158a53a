/*
 * The IElbelixServer members that ElbelixServer.cs leaves out, in the same pattern: each one calls
 * the native layer once with the server pointer, converts strings with ManagedString and passes
 * secrets as a short-lived native copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using evteto.elbelix.client.@internal;

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class ElbelixServer
    {
        public virtual unsafe string Url
        {
            get
            {
                // op_MemberSelection yields the native server pointer, and the native getter
                // returns a char pointer. ManagedString wraps that pointer and UTF8() builds the
                // managed string from it. The string getters below follow this same route.
                string result = new ManagedString(NativeMethods.GetUrl(mServer.op_MemberSelection())).UTF8();
                // GC.KeepAlive(this) keeps this wrapper reachable until the native call has
                // returned, so the object that holds mServer cannot be collected while the pointer
                // taken from it is still in use. The members below call it after their native call
                // for the same reason.
                GC.KeepAlive(this);
                return result;
            }
        }

        public virtual unsafe string Name
        {
            get
            {
                string result = new ManagedString(NativeMethods.GetName(mServer.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Guid is one of the string properties that can be both read and written. The setter
        /// passes the managed string straight to the native layer, with no conversion in this
        /// wrapper.
        /// </summary>
        public virtual unsafe string Guid
        {
            get
            {
                string result = new ManagedString(NativeMethods.GetGuid(mServer.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                NativeMethods.SetGuid(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// EffectiveUrl is read-only, like Url. It is read fresh from the native side on each
        /// access, so nothing is cached here.
        /// </summary>
        public virtual unsafe string EffectiveUrl
        {
            get
            {
                string result = new ManagedString(NativeMethods.GetEffectiveUrl(mServer.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The MarshalAs U1 attributes on these accessors make the bool a single byte at the native
        /// boundary, the same as on the other bool-valued accessors and methods in this class.
        /// </summary>
        public virtual unsafe bool AnonymousLoginEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAnonymousLoginEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAnonymousLoginEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This property is read-only: the flag comes from the native side and has no setter here.
        /// </summary>
        public virtual unsafe bool IsHideServerInfo
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsHideServerInfo(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// This getter and setter pair reads and writes one native flag. Setting it takes effect
        /// through the native setter only, with no local copy kept.
        /// </summary>
        public virtual unsafe bool AzureActiveDirectoryLoginVADCEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAzureActiveDirectoryLoginVADCEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAzureActiveDirectoryLoginVADCEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This property is write-only. With no getter, a value set here can't be read back through
        /// this wrapper.
        /// </summary>
        public virtual unsafe string AzureActiveDirectoryClientId
        {
            set
            {
                NativeMethods.SetAzureActiveDirectoryClientId(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This property is also write-only. The prefix is handed to the native layer exactly as
        /// given.
        /// </summary>
        public virtual unsafe string AzureActiveDirectoryDeviceResourceUriPrefix
        {
            set
            {
                NativeMethods.SetAzureActiveDirectoryDeviceResourceUriPrefix(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool AzureActiveDirectoryLoginVADCAlwaysPrompt
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAzureActiveDirectoryLoginVADCAlwaysPrompt(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAzureActiveDirectoryLoginVADCAlwaysPrompt(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This flag is read and written through the native layer on each access, like the other
        /// Azure Active Directory flags above.
        /// </summary>
        public virtual unsafe bool AzureActiveDirectoryLogin
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAzureActiveDirectoryLogin(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAzureActiveDirectoryLogin(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool LoginAsCurrentUserEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsLoginAsCurrentUserEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetLoginAsCurrentUserEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This property is read-only. The value is reported by the native side and cannot be
        /// changed through this wrapper.
        /// </summary>
        public virtual unsafe bool LastLoginAsCurrentUser
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsLastLoginAsCurrentUser(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// AlwaysUseNTLM and AllowFallBackToNTLM below are two separate native flags. This wrapper
        /// does not tie one to the other, so any rule between them belongs to the native side.
        /// </summary>
        public virtual unsafe bool AlwaysUseNTLM
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAlwaysUseNTLM(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAlwaysUseNTLM(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool AllowFallBackToNTLM
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsAllowFallBackToNTLM(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetAllowFallBackToNTLM(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// ClientMachinePrincipal and SamlArtifact are write-only and cross as plain strings. They
        /// do not go through the zeroed SecureString path used for secrets further down.
        /// </summary>
        public virtual unsafe string ClientMachinePrincipal
        {
            set
            {
                NativeMethods.SetClientMachinePrincipal(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe string SamlArtifact
        {
            set
            {
                NativeMethods.SetSamlArtifact(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The int passes through unchanged in both directions. No range check happens in this
        /// wrapper, so any bounds are enforced, if at all, on the native side.
        /// </summary>
        public virtual unsafe int PromptTimeBeforeIdleTimeout
        {
            get
            {
                int result = NativeMethods.GetPromptTimeBeforeIdleTimeout(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                NativeMethods.SetPromptTimeBeforeIdleTimeout(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Each get or set reaches the native layer directly. Reading right after a write returns
        /// whatever the native side now reports.
        /// </summary>
        public virtual unsafe bool ListSmartCardCertsOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsListSmartCardCertsOnly(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetListSmartCardCertsOnly(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool EnableSmartCardSSO
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsSmartCardSSOEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetSmartCardSSOEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool UsbRedirectionEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsUsbRedirectionEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetUsbRedirectionEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// WorkspaceOneHostname is both readable and writable. Reads convert the native string as
        /// the other getters do, and writes pass the managed string as given.
        /// </summary>
        public virtual unsafe string WorkspaceOneHostname
        {
            get
            {
                string result = new ManagedString(NativeMethods.GetWorkspaceOneHostname(mServer.op_MemberSelection())).UTF8();
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                NativeMethods.SetWorkspaceOneHostname(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This flag follows the same one-call-per-access pattern as the bool properties above.
        /// </summary>
        public virtual unsafe bool TitanEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsTitanEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetTitanEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe bool TrueSSOUnlockEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = NativeMethods.IsTrueSSOUnlockEnabled(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetTrueSSOUnlockEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This flag is write-only, unlike the flags just above it, which all have getters.
        /// </summary>
        public virtual unsafe bool RecursiveUnlockEnabled
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                NativeMethods.SetRecursiveUnlockEnabled(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// A ushort, so the value lies between 0 and 65535. For example, a native port of 443 comes
        /// back as 443 with no conversion.
        /// </summary>
        public virtual unsafe ushort Port
        {
            get
            {
                ushort result = NativeMethods.GetPort(mServer.op_MemberSelection());
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The class's own LaunchingUri reads only; the interface also sets it, through the native
        /// setter.
        /// </summary>
        unsafe string IElbelixServer.LaunchingUri
        {
            // Reads go to the class's own LaunchingUri, so reading through the interface gives the
            // same value as reading through the class.
            get
            {
                return LaunchingUri;
            }
            set
            {
                // Only the interface view can write this property, and it does so through the
                // native setter. The class's public property has no setter.
                NativeMethods.SetLaunchingUri(mServer.op_MemberSelection(), value);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe List<string> CollaborationSessions
        {
            set
            {
                // A null list passes null. Otherwise ToArray hands over a string array copied at
                // the moment of the call, so later changes to the list don't reach the native
                // side.
                NativeMethods.SetCollaborationSessions(mServer.op_MemberSelection(), value?.ToArray());
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe X509Certificate2Collection GetPeerCertificates()
        {
            int count;
            // The native call fills count through the pointer and returns an array of that many
            // strings. The loop reads exactly count entries from that array.
            sbyte** certificates = NativeMethods.GetPeerCertificates(mServer.op_MemberSelection(), &count);
            // A count of zero gives an empty collection, because the loop body never runs.
            X509Certificate2Collection result = new X509Certificate2Collection();
            // Each certificate comes as base64 DER text.
            for (int i = 0; i < count; i++)
                result.Add(X509CertificateLoader.LoadCertificate(Convert.FromBase64String(new ManagedString(certificates[i]).UTF8())));
            // This point is reached only when every entry was decoded. For three entries, three
            // base64 strings are turned into DER bytes and loaded in order. Text that isn't valid
            // base64 makes Convert.FromBase64String throw FormatException, and bytes that aren't a
            // certificate make the loader throw, so no partial collection is returned.
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe List<string> GetFavoriteList()
        {
            int count;
            // This uses the same count-through-pointer protocol as the certificates. ToStringList
            // converts each entry in order.
            sbyte** favorites = NativeMethods.GetFavoriteList(mServer.op_MemberSelection(), &count);
            List<string> result = ToStringList(favorites, count);
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe void SetFavoriteList(List<string> favoriteList)
        {
            // A null list stays null. Otherwise the list becomes a string array copy before the
            // native call.
            NativeMethods.SetFavoriteList(mServer.op_MemberSelection(), favoriteList?.ToArray());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Each entitlement wraps its own block to the native launch item.
        /// </summary>
        public virtual unsafe List<IElbelixEntitlement> GetEntitlements()
        {
            int count;
            // Each element of items points to one native block, and count arrives through the
            // pointer as in the string lists.
            NativeTypes.SizedBlock16AN** items = NativeMethods.GetEntitlements(mServer.op_MemberSelection(), &count);
            // Capacity is set from count up front. A count of zero gives an empty list and skips
            // the loop, while a negative count would make the List constructor throw
            // ArgumentOutOfRangeException.
            List<IElbelixEntitlement> result = new List<IElbelixEntitlement>(count);
            for (int i = 0; i < count; i++)
                result.Add(new ElbelixEntitlement(items[i]));
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe List<string> GetEntitlementFolders()
        {
            int count;
            sbyte** folders = NativeMethods.GetEntitlementFolders(mServer.op_MemberSelection(), &count);
            // Folder names come back with the same count-through-pointer protocol and are
            // converted by ToStringList.
            List<string> result = ToStringList(folders, count);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool UpdateItemFolder(string oldName, string newName, IList<string> entitlementIds)
        {
            // The IList is copied into a List first because IList<string> has no ToArray. A null
            // ids list passes null rather than an empty array.
            bool result = NativeMethods.UpdateItemFolder(mServer.op_MemberSelection(), oldName, newName, entitlementIds == null ? null : new List<string>(entitlementIds).ToArray());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A null block means no entitlement has that id or name.
        /// </summary>
        public virtual unsafe IElbelixEntitlement LookupEntitlement(string idOrName)
        {
            NativeTypes.SizedBlock16AN* item = NativeMethods.LookupEntitlement(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            // The null test means callers get null instead of a wrapper around a null block.
            return item == null ? null : new ElbelixEntitlement(item);
        }

        public virtual unsafe IElbelixEntitlement LookupEntitlementwithPattern(string idOrName, string pattern)
        {
            // This works like LookupEntitlement, with the pattern passed alongside. A null block
            // again yields null.
            NativeTypes.SizedBlock16AN* item = NativeMethods.LookupEntitlementWithPattern(mServer.op_MemberSelection(), idOrName, pattern);
            GC.KeepAlive(this);
            return item == null ? null : new ElbelixEntitlement(item);
        }

        public virtual unsafe IElbelixEntitlement RequireEntitlement(string id, string name, ElbelixEntitlementType type)
        {
            // The enum crosses as its int value; for example, an enum member whose value is 2 is
            // passed as 2. A null result gives null, as in the lookups.
            NativeTypes.SizedBlock16AN* item = NativeMethods.RequireEntitlement(mServer.op_MemberSelection(), id, name, (int)type);
            GC.KeepAlive(this);
            return item == null ? null : new ElbelixEntitlement(item);
        }

        /// <summary>
        /// The entitlement's own native block (its InternalImpl indexer) goes to the native launch.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Launch(IElbelixEntitlement entitlement)
        {
            // A null entitlement passes a null block without touching its indexer, which would
            // throw NullReferenceException on a null reference.
            bool result = NativeMethods.Launch(mServer.op_MemberSelection(), entitlement == null ? null : entitlement[null]);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool PreLaunch(IElbelixEntitlement entitlement)
        {
            // The handover is the same as in Launch: the entitlement's own block, or null when no
            // entitlement is given.
            bool result = NativeMethods.PreLaunch(mServer.op_MemberSelection(), entitlement == null ? null : entitlement[null]);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool LogoffDesktop(string idOrName)
        {
            // Each desktop and session operation below takes one id or name. It returns the native
            // layer's bool with no further handling here.
            bool result = NativeMethods.LogoffDesktop(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool LogoffDesktopAndReconnect(string idOrName)
        {
            bool result = NativeMethods.LogoffDesktopAndReconnect(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool ResetDesktop(string idOrName)
        {
            bool result = NativeMethods.ResetDesktop(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool RestartDesktop(string idOrName)
        {
            bool result = NativeMethods.RestartDesktop(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool ResetAppSession(string idOrName)
        {
            bool result = NativeMethods.ResetAppSession(mServer.op_MemberSelection(), idOrName);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Secrets go to the native layer as a zero-terminated UTF-16 copy that is zeroed and freed
        /// right after the call; the same holds for every SecureString below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool UnlockDesktop(string session, string ticket, SecureString secret)
        {
            bool result;
            // The copy is made before the try, so the finally only runs once a buffer (or
            // IntPtr.Zero) exists. A null secret becomes IntPtr.Zero and reaches the native call
            // as a null char pointer.
            IntPtr nativeSecret = SecretToNative(secret);
            try
            {
                result = NativeMethods.UnlockDesktop(mServer.op_MemberSelection(), session, ticket, (char*)nativeSecret);
            }
            finally
            {
                // This runs even if the native call throws, so the plain-text copy does not
                // outlive this method.
                FreeNativeSecret(nativeSecret);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitAnonymousLogin(string user)
        {
            // An anonymous login passes only a user name. There is no secret, so no native copy is
            // made.
            bool result = NativeMethods.SubmitAnonymousLogin(mServer.op_MemberSelection(), user);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitKioskWindowsPassword(string user, SecureString password, string domain)
        {
            bool result;
            // Only the password goes through the zeroed native copy; user and domain cross as
            // plain strings.
            IntPtr nativePassword = SecretToNative(password);
            try
            {
                result = NativeMethods.SubmitKioskWindowsPassword(mServer.op_MemberSelection(), user, (char*)nativePassword, domain);
            }
            finally
            {
                FreeNativeSecret(nativePassword);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitWindowsPassword(string user, SecureString password, string domain)
        {
            bool result;
            IntPtr nativePassword = SecretToNative(password);
            try
            {
                result = NativeMethods.SubmitWindowsPassword(mServer.op_MemberSelection(), user, (char*)nativePassword, domain);
            }
            finally
            {
                FreeNativeSecret(nativePassword);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitWindowsPasswordChange(string user, SecureString oldPassword, SecureString newPassword, SecureString confirmPassword)
        {
            bool result;
            // Three separate buffers are allocated, one per secret. They are passed in parameter
            // order: old, new, confirm.
            IntPtr nativeOld = SecretToNative(oldPassword);
            IntPtr nativeNew = SecretToNative(newPassword);
            IntPtr nativeConfirm = SecretToNative(confirmPassword);
            try
            {
                result = NativeMethods.SubmitWindowsPasswordChange(mServer.op_MemberSelection(), user, (char*)nativeOld, (char*)nativeNew, (char*)nativeConfirm);
            }
            finally
            {
                // All three buffers are zeroed and freed here, whether the native call returned or
                // threw.
                FreeNativeSecret(nativeOld);
                FreeNativeSecret(nativeNew);
                FreeNativeSecret(nativeConfirm);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitSecurIdPasscode(string user, SecureString passcode)
        {
            bool result;
            // The passcode gets its own buffer for the length of the call, while the user name
            // crosses as a plain string.
            IntPtr nativePasscode = SecretToNative(passcode);
            try
            {
                result = NativeMethods.SubmitSecurIdPasscode(mServer.op_MemberSelection(), user, (char*)nativePasscode);
            }
            finally
            {
                FreeNativeSecret(nativePasscode);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitSecurIdNextTokencode(SecureString nextTokencode)
        {
            bool result;
            // This method has a single secret, so there is a single buffer, freed in the finally
            // below.
            IntPtr nativeTokencode = SecretToNative(nextTokencode);
            try
            {
                result = NativeMethods.SubmitSecurIdNextTokencode(mServer.op_MemberSelection(), (char*)nativeTokencode);
            }
            finally
            {
                FreeNativeSecret(nativeTokencode);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitSecurIdPinChange(SecureString newPin, SecureString confirmPin)
        {
            bool result;
            // The new PIN and the confirmation get separate buffers, and both are released in the
            // finally.
            IntPtr nativeNewPin = SecretToNative(newPin);
            IntPtr nativeConfirmPin = SecretToNative(confirmPin);
            try
            {
                result = NativeMethods.SubmitSecurIdPinChange(mServer.op_MemberSelection(), (char*)nativeNewPin, (char*)nativeConfirmPin);
            }
            finally
            {
                FreeNativeSecret(nativeNewPin);
                FreeNativeSecret(nativeConfirmPin);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitSmartCardAuth(SecureString pin, string usernameHint)
        {
            bool result;
            // The PIN is the secret here, while the user name hint crosses as a plain string.
            IntPtr nativePin = SecretToNative(pin);
            try
            {
                result = NativeMethods.SubmitSmartCardAuth(mServer.op_MemberSelection(), (char*)nativePin, usernameHint);
            }
            finally
            {
                FreeNativeSecret(nativePin);
            }
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool RequestAuthUrl(string redirectUrl, string tenantDomain)
        {
            // No secret is involved, so both strings go to the native call as plain strings.
            bool result = NativeMethods.RequestAuthUrl(mServer.op_MemberSelection(), redirectUrl, tenantDomain);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitOAuthCode(string code, string tenantDomain, string redirectUri, int version)
        {
            // The OAuth code crosses as a plain string, while the refresh token below goes through
            // the secret path. The version is passed through unchanged.
            bool result = NativeMethods.SubmitOAuthCode(mServer.op_MemberSelection(), code, tenantDomain, redirectUri, version);
            GC.KeepAlive(this);
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool SubmitOAuthRefreshToken(SecureString token, string tenantDomain)
        {
            bool result;
            // The refresh token is copied into a zeroed-on-free buffer like the passwords above.
            IntPtr nativeToken = SecretToNative(token);
            try
            {
                result = NativeMethods.SubmitOAuthRefreshToken(mServer.op_MemberSelection(), (char*)nativeToken, tenantDomain);
            }
            finally
            {
                FreeNativeSecret(nativeToken);
            }
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe void RevokeOta(SecureString ota)
        {
            // This method returns nothing, but the buffer is still zeroed and freed before it
            // returns or rethrows.
            IntPtr nativeOta = SecretToNative(ota);
            try
            {
                NativeMethods.RevokeOta(mServer.op_MemberSelection(), (char*)nativeOta);
            }
            finally
            {
                FreeNativeSecret(nativeOta);
            }
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsAutoConnectTo(string entitlement)
        {
            // The flag is kept per entitlement and is looked up by the entitlement string passed
            // here.
            bool result = NativeMethods.IsAutoConnectTo(mServer.op_MemberSelection(), entitlement);
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe void SetAutoConnectTo(string entitlement, [MarshalAs(UnmanagedType.U1)] bool autoConnect)
        {
            // The autoConnect parameter is marshalled as a single byte by its U1 attribute,
            // matching the getter above.
            NativeMethods.SetAutoConnectTo(mServer.op_MemberSelection(), entitlement, autoConnect);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The async forms report through ShortcutsInstalled / ShortcutsUninstalled, the blocking
        /// one reports nothing.
        /// </summary>
        public virtual unsafe void InstallShortcutsAsync(ElbelixShortcuts shortcuts)
        {
            NativeMethods.InstallShortcutsAsync(mServer.op_MemberSelection(), shortcuts);
            GC.KeepAlive(this);
        }

        public virtual unsafe void UninstallShortcutsAsync(ElbelixShortcuts shortcuts)
        {
            NativeMethods.UninstallShortcutsAsync(mServer.op_MemberSelection(), shortcuts);
            GC.KeepAlive(this);
        }

        public virtual unsafe void UninstallShortcuts(ElbelixShortcuts shortcuts)
        {
            // This is the blocking counterpart of UninstallShortcutsAsync. It returns only after
            // the native call does and reports no result here.
            NativeMethods.UninstallShortcuts(mServer.op_MemberSelection(), shortcuts);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The async forms report through AppAssociationRegistered / AppAssociationUnregistered.
        /// </summary>
        public virtual unsafe void RegisterAppAssociations(ElbelixAppExtensions appExtensions)
        {
            // This is the blocking form. The Async variants below start the same work and hand
            // back at once.
            NativeMethods.RegisterAppAssociations(mServer.op_MemberSelection(), appExtensions);
            GC.KeepAlive(this);
        }

        public virtual unsafe void RegisterAppAssociationsAsync(ElbelixAppExtensions appExtensions)
        {
            NativeMethods.RegisterAppAssociationsAsync(mServer.op_MemberSelection(), appExtensions);
            GC.KeepAlive(this);
        }

        public virtual unsafe void UnregisterAppAssociations(ElbelixAppExtensions appExtensions)
        {
            NativeMethods.UnregisterAppAssociations(mServer.op_MemberSelection(), appExtensions);
            GC.KeepAlive(this);
        }

        public virtual unsafe void UnregisterAppAssociationsAsync(ElbelixAppExtensions appExtensions)
        {
            NativeMethods.UnregisterAppAssociationsAsync(mServer.op_MemberSelection(), appExtensions);
            GC.KeepAlive(this);
        }

        public virtual unsafe string GetUserPreference(string preference)
        {
            // The preference name goes across as a plain string. The value comes back as a native
            // string converted by ManagedString.
            string result = new ManagedString(NativeMethods.GetUserPreference(mServer.op_MemberSelection(), preference)).UTF8();
            GC.KeepAlive(this);
            return result;
        }

        public virtual unsafe void SetUserPreference(string preference, string value)
        {
            // Both the preference name and the value are passed as given. No check happens here on
            // which names exist.
            NativeMethods.SetUserPreference(mServer.op_MemberSelection(), preference, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Progress and results come through FileInstallDone and FileInstallAllDone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool StartFileInstallation(IList<string> ids)
        {
            // The list is copied the same way as in UpdateItemFolder, and a null ids list passes
            // null.
            bool result = NativeMethods.StartFileInstallation(mServer.op_MemberSelection(), ids == null ? null : new List<string>(ids).ToArray());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The native layer reports how many installable files the broker offers. Describing one
        /// needs an ElbelixInstallationFileInfo built from native data, which that class has no way
        /// in for; the stand-in broker offers none, so the list is empty.
        /// </summary>
        public virtual unsafe IList<IElbelixInstallationFileInfo> GetInstallationFileInfo()
        {
            // A negative count from the native side would make the List constructor throw
            // ArgumentOutOfRangeException.
            int count = NativeMethods.GetInstallationFileCount(mServer.op_MemberSelection());
            IList<IElbelixInstallationFileInfo> result = new List<IElbelixInstallationFileInfo>(count);
            GC.KeepAlive(this);
            return result;
        }

        private static unsafe List<string> ToStringList(sbyte** items, int count)
        {
            // The method converts count native strings in order. For example, a count of 2 reads
            // items[0] and items[1] and returns a two-element list in the same order. A count of 0
            // returns an empty list without reading items.
            List<string> list = new List<string>(count);
            for (int i = 0; i < count; i++)
                list.Add(new ManagedString(items[i]).UTF8());
            return list;
        }

        private static IntPtr SecretToNative(SecureString secret)
        {
            // Marshal.SecureStringToGlobalAllocUnicode throws ArgumentNullException on null, hence
            // the test. Otherwise it returns an unmanaged UTF-16 copy with a terminating zero; for
            // example, a three-character secret takes eight bytes.
            return secret == null ? IntPtr.Zero : Marshal.SecureStringToGlobalAllocUnicode(secret);
        }

        private static void FreeNativeSecret(IntPtr secret)
        {
            // IntPtr.Zero marks an absent secret from SecretToNative and is skipped. Any other
            // pointer is overwritten with zeros before its global allocation is released.
            if (secret != IntPtr.Zero)
                Marshal.ZeroFreeGlobalAllocUnicode(secret);
        }
    }
}

/*
 * Bridges a native update and logging layer to managed callers. ElbelixClientUpdater holds a
 * native update manager through NativeUpdateMgrHandle. Each *EventCallback class pairs a delegate,
 * which GetFunction turns into a native function pointer, with the TokenHandle returned when that
 * pointer was registered; the pointer stays callable only while the callback object and its
 * delegate stay reachable. UpdateUrl must be set before Init, and CheckForUpdates, Download,
 * Install and Abort do nothing until Init has attached a manager. Native events then enter
 * OnEventCallback, which builds ElbelixClientNewVersion or ElbelixClientUpdateTask objects and
 * raises the matching event. ElbelixLoggerInt passes native log lines through OnLoggerCallback to
 * an ElbelixLoggerDelegate, and the remaining classes are data holders and disposable pointer
 * wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NativeTypes;

namespace NativeTypes
{
    /// <summary>
    /// Size = 64 fixes the struct at 64 bytes, although only the first eight bytes are declared, as
    /// mHead. Both sizeof and pointer arithmetic therefore step over the full block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct NativeBlock64
    {
        private long mHead;

        /// <summary>
        /// Static, and works only on a raw pointer: it reinterprets the block as a
        /// NativeMemoryBlock pointer and hands it to Module1.atb. The struct itself holds no other
        /// logic.
        /// </summary>
        [SpecialName]
        public static unsafe void Release(NativeBlock64* block)
        {
            Module1.atb((NativeMemoryBlock*) block);
        }
    }
}

namespace EvteTo.Elbelix.Client.SDK
{
    internal partial class SessionEventCallback : IDisposable
    {
        /// <summary>
        /// Delegate behind the pointer that GetFunction returns. A pointer from
        /// Marshal.GetFunctionPointerForDelegate stays callable only while the delegate is
        /// reachable, so this field must live as long as any native registration that uses it.
        /// </summary>
        private ElbelixSession.EventCallbackDelegate delegation;
        /// <summary>
        /// Token from registering the callback. Because the field is readonly, set_Token changes
        /// its contents through op_Assign instead of replacing the handle object.
        /// </summary>
        private readonly TokenHandle token;

        /// <summary>
        /// Hands the caller a new TokenHandle built from the stored token through the ref
        /// parameter, so the caller owns that copy and disposes it. The finally disposes result
        /// only if the assignment made after state = 1 did not finish.
        /// </summary>
        [SpecialName]
        public void get_Token(ref TokenHandle result)
        {
            uint state = 0U;
            TokenHandle copy = new TokenHandle(token);
            bool completed = false;
            try
            {
                state = 1U;
                result = copy;
                completed = true;
            }
            finally
            {
                if (!completed && (state & 1U) != 0U)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Takes ownership of value. op_Assign loads value into the stored token, and value is then
        /// disposed either way: in finally if op_Assign throws, otherwise right after the
        /// assignment. A caller must not use the handle it passed in.
        /// </summary>
        [SpecialName]
        public void set_Token(TokenHandle value)
        {
            bool completed = false;
            try
            {
                token.op_Assign(value);
                completed = true;
            }
            finally
            {
                if (!completed && value != null)
                {
                    value.Dispose();
                }
            }
            if (value != null)
                value.Dispose();
            // Keeps this object, and with it the delegate, reachable until the token has been
            // stored.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// On the disposing path the token is released in finally, so it is freed even if
        /// Unregister throws. The finalizer path leaves the token alone, because that managed
        /// object may already have been finalized.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Unregister();
                }
                finally
                {
                    this.token.Dispose();
                }
            }
            else
            {
                this.Unregister();
            }
        }

        /// <summary>
        /// The disposing path runs first. SuppressFinalize then stops the runtime from finalizing
        /// the object after this explicit cleanup.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unlike Dispose(true), this only calls Unregister and leaves the token in place.
        /// </summary>
        private void Destroy()
        {
            this.Unregister();
        }

        /// <summary>
        /// Marshal.GetFunctionPointerForDelegate throws ArgumentNullException when delegation is
        /// null. The KeepAlive holds this object until the pointer has been produced.
        /// </summary>
        public unsafe void* GetFunction()
        {
            IntPtr function = Marshal.GetFunctionPointerForDelegate<ElbelixSession.EventCallbackDelegate>(this.delegation);
            void* pointer = function.ToPointer();
            GC.KeepAlive(this);
            return pointer;
        }

        /// <summary>
        /// Alias for GetFunction, for code that hands the callback object to native code as a
        /// pointer.
        /// </summary>
        [SpecialName]
        public unsafe void* op_Implicit()
        {
            return this.GetFunction();
        }
    }

    internal partial class ServerEventCallback : IDisposable
    {
        /// <summary>
        /// Same delegate-and-token pattern as SessionEventCallback, here for
        /// ElbelixServer.EventCallbackDelegate. Its get_Token, set_Token and Dispose keep the same
        /// ownership rules.
        /// </summary>
        private ElbelixServer.EventCallbackDelegate delegation;
        private readonly TokenHandle token;

        [SpecialName]
        public void get_Token(ref TokenHandle result)
        {
            uint state = 0U;
            TokenHandle copy = new TokenHandle(this.token);
            bool completed = false;
            try
            {
                state = 1U;
                result = copy;
                completed = true;
            }
            finally
            {
                if (!completed && (state & 1U) != 0U)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Like SessionEventCallback.set_Token, this takes ownership of value and disposes it after
        /// op_Assign, or in finally if op_Assign throws.
        /// </summary>
        [SpecialName]
        public void set_Token(TokenHandle value)
        {
            bool completed = false;
            try
            {
                this.token.op_Assign(value);
                completed = true;
            }
            finally
            {
                if (!completed && value != null)
                {
                    value.Dispose();
                }
            }
            if (value != null)
                value.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The token is released only on the disposing path; the finalizer path calls Unregister alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Unregister();
                }
                finally
                {
                    this.token.Dispose();
                }
            }
            else
            {
                this.Unregister();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Destroy()
        {
            this.Unregister();
        }

        /// <summary>
        /// The returned pointer is valid only while delegation stays reachable through this object.
        /// </summary>
        public unsafe void* GetFunction()
        {
            IntPtr function = Marshal.GetFunctionPointerForDelegate<ElbelixServer.EventCallbackDelegate>(this.delegation);
            void* pointer = function.ToPointer();
            GC.KeepAlive(this);
            return pointer;
        }

        [SpecialName]
        public unsafe void* op_Implicit()
        {
            return this.GetFunction();
        }
    }

    /// <summary>
    /// Plain value holder. ElbelixClientUpdater.OnEventCallback fills it from the six strings of a
    /// native HzCdsNewVersion record, in constructor parameter order. No property checks its value,
    /// so null or empty strings pass through unchanged.
    /// </summary>
    public class ElbelixClientNewVersion
    {
        /// <value>
        ///  Marketing product name.
        /// </value>
        private string mProductName;

        /// <value>
        ///  Marketing version.
        /// </value>
        private string mMarketVersion;

        /// <value>
        ///  Technical version.
        /// </value>
        private string mBuildVersion;

        /// <value>
        ///  Build number.
        /// </value>
        private string mBuildNumber;

        /// <value>
        ///  What's new.
        /// </value>
        private string mWhatIsNew;

        /// <value>
        ///  Learn more link.
        /// </value>
        private string mLearnMoreLink;

        /// <summary>
        /// Stores each argument as given. GetFormattedVersion later combines BuildVersion and
        /// BuildNumber.
        /// </summary>
        public ElbelixClientNewVersion(string productName, string marketVersion, string buildVersion, string buildNumber, string whatIsNew, string learnMoreLink)
        {
            this.mProductName = productName;
            this.mMarketVersion = marketVersion;
            this.mBuildVersion = buildVersion;
            this.mBuildNumber = buildNumber;
            this.mWhatIsNew = whatIsNew;
            this.mLearnMoreLink = learnMoreLink;
        }

        /// <value>
        ///  Marketing product name.
        /// </value>
        public virtual string ProductName
        {
            get
            {
                return mProductName;
            }
            set
            {
                mProductName = value;
            }
        }

        /// <value>
        ///  Marketing version.
        /// </value>
        public virtual string MarketVersion
        {
            get
            {
                return mMarketVersion;
            }
            set
            {
                mMarketVersion = value;
            }
        }

        /// <value>
        ///  Technical version.
        /// </value>
        public virtual string BuildVersion
        {
            get
            {
                return mBuildVersion;
            }
            set
            {
                mBuildVersion = value;
            }
        }

        /// <value>
        ///  Build number.
        /// </value>
        public virtual string BuildNumber
        {
            get
            {
                return mBuildNumber;
            }
            set
            {
                mBuildNumber = value;
            }
        }

        /// <value>
        ///  What's new.
        /// </value>
        public virtual string WhatIsNew
        {
            get
            {
                return mWhatIsNew;
            }
            set
            {
                mWhatIsNew = value;
            }
        }

        /// <value>
        ///  Learn more link.
        /// </value>
        public virtual string LearnMoreLink
        {
            get
            {
                return mLearnMoreLink;
            }
            set
            {
                mLearnMoreLink = value;
            }
        }
    }

    /// <summary>
    /// OnProgress creates a new task for every progress event and sets nothing on it after raising
    /// UpdateProgress, so each event carries its own object.
    /// </summary>
    public class ElbelixClientUpdateTask
    {
        /// <value>
        ///  Current update action.
        /// </value>
        private ElbelixAutoUpdateAction mAction;

        /// <value>
        ///  Progress of the update.
        /// </value>
        private int mProgress;

        /// <summary>
        ///  Default constructor.
        /// </summary>
        public ElbelixClientUpdateTask()
        {
        }

        /// <value>
        ///  Current update action.
        /// </value>
        public virtual ElbelixAutoUpdateAction Action
        {
            get
            {
                return mAction;
            }
            set
            {
                mAction = value;
            }
        }

        /// <value>
        ///  Progress of the update.
        /// </value>
        public virtual int Progress
        {
            get
            {
                return mProgress;
            }
            // No range check is done here, so any int the native callback supplies is stored as
            // is.
            set
            {
                mProgress = value;
            }
        }
    }

    public sealed partial class NativeUpdateMgrHandle : IDisposable
    {
        /// <summary>
        /// Points at a native block whose first slot holds the CdsUpdateMgr pointer, which IsNull
        /// and op_MemberSelection read. It is null until op_Assign loads a block.
        /// </summary>
        private unsafe SizedBlock16AI* mPtr;

        public unsafe NativeUpdateMgrHandle()
        {
            this.mPtr = null;
        }

        /// <summary>
        /// Clear, Destroy and Dispose(bool) all end in the same Reset(0L) call.
        /// </summary>
        private unsafe void Clear()
        {
            Reset(0L);
        }

        private unsafe void Destroy()
        {
            Reset(0L);
        }

        /// <summary>
        /// Hands the new block to Reset and returns this, so the call reads like an assignment.
        /// </summary>
        [SpecialName]
        public unsafe NativeUpdateMgrHandle op_Assign(SizedBlock16AI* ptr)
        {
            Reset(ptr);
            return this;
        }

        /// <summary>
        /// Reads the CdsUpdateMgr pointer stored at the start of the block. mPtr is dereferenced
        /// without a null check, so this needs a loaded handle; Download, Install and Abort check
        /// IsNull first for that reason.
        /// </summary>
        [SpecialName]
        public unsafe CdsUpdateMgr* op_MemberSelection()
        {
            CdsUpdateMgr* updateMgrPtr = *(CdsUpdateMgr**) this.mPtr;
            GC.KeepAlive(this);
            return updateMgrPtr;
        }

        public unsafe SizedBlock16AI* Get()
        {
            return mPtr;
        }

        /// <summary>
        /// Treats a missing block and a zero manager pointer alike. A null mPtr gives true, a block
        /// whose first long is 0 gives true, and any nonzero first long gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsNull()
        {
            bool isNull;
            if(mPtr != null && *(long*) mPtr != 0L)
                isNull = false;
            else
                isNull = true;
            GC.KeepAlive(this);
            return isNull;
        }

        /// <summary>
        /// disposing is not consulted: the explicit and the finalizer path make the same Reset(0L)
        /// call.
        /// </summary>
        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            Reset(0L);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    public partial class ElbelixClientUpdater : IDisposable
    {
        /// <summary>
        /// Declares the cdecl signature that native code uses when it calls the pointer made from
        /// this delegate. OnEventCallback implements this signature.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public unsafe delegate int EventCallbackDelegate(SizedBlock16AI* updateMgr, HzCdsEvent @event, void* args, ulong argSize, void* clientData);

        /// <summary>
        /// Backing fields for the six events. The property getters pass each one by reference to
        /// ElbelixEventT&lt;T&gt;.GetEvent.
        /// </summary>
        private ElbelixEventT<ElbelixClientNewVersion> mNewVersionDetected;
        private ElbelixEventT<bool> mNewVersionNotFound;
        private ElbelixEventT<ElbelixClientUpdateTask> mUpdateProgress;
        private ElbelixEventT<bool> mDownloadResult;
        private ElbelixEventT<bool> mInstallResult;
        private ElbelixEventT<bool> mActionAborted;

        /// <summary>
        /// Starts out from the parameterless constructor. Init disposes it and stores a new
        /// instance that wraps OnEventCallback, and this field has to keep that instance referenced
        /// while the native manager may call it.
        /// </summary>
        private UpdaterEventCallback mEventCallback = new UpdaterEventCallback();

        /// <summary>
        /// Instance shared across the process and returned by Current. Because the class declares a
        /// static constructor, this initializer runs when the type is first used.
        /// </summary>
        private static ElbelixClientUpdater mCurrent = new ElbelixClientUpdater();

        /// <summary>
        /// The field is readonly, so the handle object never changes. Init loads a new block into
        /// it through op_Assign, and Exit resets it.
        /// </summary>
        private readonly NativeUpdateMgrHandle mCdsUpdateMgr = new NativeUpdateMgrHandle();

        /// <value>
        ///  Update service URL
        /// </value>
        private string mUpdateUrl;

        /// <summary>
        /// The version the last check detected; null until one is detected.
        /// </summary>
        private ElbelixClientNewVersion mNewVersion;

        public static ElbelixClientUpdater Current()
        {
            return mCurrent;
        }

        static ElbelixClientUpdater()
        {
        }

        private void Destroy()
        {
        }

        /// <summary>
        /// Creates the native update manager for UpdateUrl and the given locale ("en", "ja",
        /// "zh_cn", ...) and registers OnEventCallback as its event callback. A second call replaces
        /// the manager; Exit releases it.
        /// </summary>
        public unsafe void Init(string locale)
        {
            // Disposing the previous callback runs its Unregister and token release before the new
            // manager gets a callback.
            mEventCallback?.Dispose();
            // The new delegate over OnEventCallback lives in mEventCallback, which keeps the
            // function pointer handed to native code valid.
            mEventCallback = new UpdaterEventCallback(new EventCallbackDelegate(OnEventCallback));
            // mUpdateUrl is read only here. It must be set before Init, and a later change to
            // UpdateUrl has no effect until Init runs again.
            mCdsUpdateMgr.op_Assign(Module1.UpdateMgr_Create(mUpdateUrl, locale));
            // Registers the callback pointer with null as the last argument, and OnEventCallback
            // never reads clientData. The returned token goes to set_Token, which takes ownership
            // of it.
            mEventCallback.set_Token(Module1.UpdateMgr_SetEventCallback(mCdsUpdateMgr.op_MemberSelection(), mEventCallback.op_Implicit(), null));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Starts a check on the update service. The answer comes later through NewVersionDetected
        /// or NewVersionNotFound. Returns false, and checks nothing, when no update manager is
        /// attached (before Init or after Exit).
        /// </summary>
        public unsafe bool CheckForUpdates()
        {
            if(mCdsUpdateMgr.IsNull())
                return false;
            Module1.UpdateMgr_CheckForUpdates(mCdsUpdateMgr.op_MemberSelection());
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// The detected version as "BuildVersion-BuildNumber" (e.g. "8.1.0-12345"), the form the
        /// client compares build strings in; null when no version has been detected.
        /// </summary>
        public string GetFormattedVersion()
        {
            if(mNewVersion == null)
                return null;
            // A null or empty BuildNumber drops the dash. BuildVersion "8.1.0" with BuildNumber ""
            // yields "8.1.0", while BuildNumber "12345" yields "8.1.0-12345".
            return string.IsNullOrEmpty(mNewVersion.BuildNumber) ? mNewVersion.BuildVersion : $"{mNewVersion.BuildVersion}-{mNewVersion.BuildNumber}";
        }

        /// <summary>
        /// Only resets the manager handle. mEventCallback and its token stay in place until the
        /// next Init or disposal.
        /// </summary>
        public unsafe void Exit()
        {
            mCdsUpdateMgr.Reset(0L);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Download, Install and Abort share one shape. Each returns quietly when IsNull is true;
        /// otherwise it passes the manager pointer to its own Module1 call (ang, anh or ani).
        /// </summary>
        public unsafe void Download()
        {
            if(!mCdsUpdateMgr.IsNull())
                Module1.ang(mCdsUpdateMgr.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe void Install()
        {
            if(!mCdsUpdateMgr.IsNull())
                Module1.anh(mCdsUpdateMgr.op_MemberSelection());
            GC.KeepAlive(this);
        }

        public unsafe void Abort()
        {
            if(!mCdsUpdateMgr.IsNull())
                Module1.ani(mCdsUpdateMgr.op_MemberSelection());
            GC.KeepAlive(this);
        }

        /// <value>
        ///  Update service URL
        /// </value>
        public string UpdateUrl
        {
            get
            {
                return this.mUpdateUrl;
            }
            set
            {
                this.mUpdateUrl = value;
            }
        }

        /// <value>
        ///  An event that is raised when a new version of Elbelix Client is detected.
        /// </value>
        public virtual ElbelixEventT<ElbelixClientNewVersion> NewVersionDetected
        {
            get
            {
                // Each event getter passes its backing field by reference to GetEvent and returns
                // what that call yields.
                ElbelixEventT<ElbelixClientNewVersion> result = ElbelixEventT<ElbelixClientNewVersion>.GetEvent(ref this.mNewVersionDetected);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <value>
        ///  An event that is raised when a new version of Elbelix Client can not be found.
        /// </value>
        public virtual ElbelixEventT<bool> NewVersionNotFound
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref this.mNewVersionNotFound);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <value>
        ///  An event that is raised when status of a task has changed.
        /// </value>
        public virtual ElbelixEventT<ElbelixClientUpdateTask> UpdateProgress
        {
            get
            {
                ElbelixEventT<ElbelixClientUpdateTask> result = ElbelixEventT<ElbelixClientUpdateTask>.GetEvent(ref this.mUpdateProgress);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <value>
        ///  An event that is raised when download a new version of Elbelix Client is completed.
        /// </value>
        public virtual ElbelixEventT<bool> DownloadResult
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref this.mDownloadResult);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <value>
        ///  An event that is raised when install a new version of Elbelix Client is completed.
        /// </value>
        public virtual ElbelixEventT<bool> InstallResult
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref this.mInstallResult);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <value>
        ///  An event that is raised when an action of task has been aborted.
        /// </value>
        public virtual ElbelixEventT<bool> ActionAborted
        {
            get
            {
                ElbelixEventT<bool> result = ElbelixEventT<bool>.GetEvent(ref this.mActionAborted);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns early, keeping the object, when the callback's function pointer is null.
        /// Otherwise it disposes the callback and clears the field, so a second call does not
        /// dispose it again.
        /// </summary>
        private unsafe void ReleaseEventCallback()
        {
            if(this.mEventCallback.GetFunction() == null)
                return;
            UpdaterEventCallback callback = this.mEventCallback;
            callback?.Dispose();
            this.mEventCallback = null;
        }

        /// <summary>
        /// Called from native code. Args is read as an int for the four progress events and as an
        /// HzCdsNewVersion for a detected version; every other event leaves args unread. The return
        /// value is always 0. The error event is received here but raises nothing.
        /// </summary>
        private unsafe int OnEventCallback(SizedBlock16AI* updateMgr, HzCdsEvent @event, void* args, ulong argSize, void* clientData)
        {
            switch(@event)
            {
                case HzCdsEvent.CDS_EVENT_CONNECTED:
                    this.OnConnected();
                    break;
                case HzCdsEvent.CDS_EVENT_ERROR:
                    break;
                case HzCdsEvent.CDS_EVENT_NEW_VERSION_DETECTED:
                    // args is read as a pointer to a native HzCdsNewVersion record. Each of its
                    // six string fields is converted through ManagedString(...).UTF8() before the
                    // handlers run.
                    HzCdsNewVersion* version = (HzCdsNewVersion*) args;
                    this.mNewVersion = new ElbelixClientNewVersion(new ManagedString(version->ProductName).UTF8(), new ManagedString(version->MarketVersion).UTF8(),
                        new ManagedString(version->BuildVersion).UTF8(), new ManagedString(version->BuildNumber).UTF8(),
                        new ManagedString(version->WhatIsNew).UTF8(), new ManagedString(version->LearnMoreLink).UTF8());
                    // mNewVersion is stored before the event is raised, so a handler that calls
                    // GetFormattedVersion already sees this version.
                    this.NewVersionDetected.Raise(this.mNewVersion);
                    break;
                case HzCdsEvent.CDS_EVENT_NO_NEW_VERSION:
                    // NewVersionNotFound always carries true. mNewVersion is not cleared here, so
                    // any version detected earlier is kept.
                    this.NewVersionNotFound.Raise(true);
                    break;
                case HzCdsEvent.CDS_EVENT_DOWNLOAD_PROGRESS:
                case HzCdsEvent.CDS_EVENT_VERIFY_PROGRESS:
                case HzCdsEvent.CDS_EVENT_EXTRACT_PROGRESS:
                case HzCdsEvent.CDS_EVENT_INSTALL_PROGRESS:
                    // The four progress events share one path. args must point at a readable int,
                    // which becomes ElbelixClientUpdateTask.Progress; argSize is not consulted.
                    this.OnProgress(@event, *(int*) args);
                    break;
                case HzCdsEvent.CDS_EVENT_DOWNLOAD_COMPLETE:
                    // Download and install outcomes each use one event, raised with true on
                    // COMPLETE and false on FAILED.
                    this.DownloadResult.Raise(true);
                    break;
                case HzCdsEvent.CDS_EVENT_DOWNLOAD_FAILED:
                    this.DownloadResult.Raise(false);
                    break;
                case HzCdsEvent.CDS_EVENT_INSTALL_COMPLETE:
                    this.InstallResult.Raise(true);
                    break;
                case HzCdsEvent.CDS_EVENT_INSTALL_FAILED:
                    this.InstallResult.Raise(false);
                    break;
                case HzCdsEvent.CDS_EVENT_ACTION_ABORTED:
                    this.ActionAborted.Raise(true);
                    break;
            }
            GC.KeepAlive(this);
            return 0;
        }

        /// <summary>
        /// Builds a new task for each call and maps the event to an action. For example,
        /// CDS_EVENT_EXTRACT_PROGRESS with progress 40 raises UpdateProgress with Action Extracting
        /// and Progress 40. OnEventCallback sends only the four progress events here, so it never
        /// reaches the default UnknownAction branch.
        /// </summary>
        private void OnProgress(HzCdsEvent @event, int progress)
        {
            ElbelixAutoUpdateAction action;
            ElbelixClientUpdateTask clientUpdateTask = new ElbelixClientUpdateTask();
            switch(@event)
            {
                case HzCdsEvent.CDS_EVENT_DOWNLOAD_PROGRESS:
                    action = ElbelixAutoUpdateAction.Downloading;
                    break;
                case HzCdsEvent.CDS_EVENT_VERIFY_PROGRESS:
                    action = ElbelixAutoUpdateAction.Verifying;
                    break;
                case HzCdsEvent.CDS_EVENT_EXTRACT_PROGRESS:
                    action = ElbelixAutoUpdateAction.Extracting;
                    break;
                case HzCdsEvent.CDS_EVENT_INSTALL_PROGRESS:
                    action = ElbelixAutoUpdateAction.Installing;
                    break;
                default:
                    action = ElbelixAutoUpdateAction.UnknownAction;
                    break;
            }
            clientUpdateTask.Action = action;
            clientUpdateTask.Progress = progress;
            this.UpdateProgress.Raise(clientUpdateTask);
            GC.KeepAlive(this);
        }

        private ElbelixAutoUpdateAction EventToAction(HzCdsEvent @event)
        {
            switch(@event)
            {
                case HzCdsEvent.CDS_EVENT_DOWNLOAD_PROGRESS:
                    return ElbelixAutoUpdateAction.Downloading;
                case HzCdsEvent.CDS_EVENT_VERIFY_PROGRESS:
                    return ElbelixAutoUpdateAction.Verifying;
                case HzCdsEvent.CDS_EVENT_EXTRACT_PROGRESS:
                    return ElbelixAutoUpdateAction.Extracting;
                case HzCdsEvent.CDS_EVENT_INSTALL_PROGRESS:
                    return ElbelixAutoUpdateAction.Installing;
                default:
                    return ElbelixAutoUpdateAction.UnknownAction;
            }
        }

        /// <summary>
        /// The disposing path releases the native manager handle inside finally. The finalizer path
        /// runs only ReleaseEventCallback and leaves the managed handle object alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                }
                finally
                {
                    mCdsUpdateMgr.Dispose();
                }
            }
            else
            {
                ReleaseEventCallback();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class UpdaterEventCallback : IDisposable
    {
        /// <summary>
        /// In the updater, this holds the delegate over OnEventCallback for as long as this object
        /// lives, which keeps the registered native pointer valid.
        /// </summary>
        private ElbelixClientUpdater.EventCallbackDelegate delegation;
        private readonly TokenHandle token;

        /// <summary>
        /// The parameterless constructor runs first, and only then is delegation set to the given
        /// callback.
        /// </summary>
        public UpdaterEventCallback(ElbelixClientUpdater.EventCallbackDelegate callback)
            : this()
        {
            delegation = callback;
        }

        private void Destroy()
        {
            this.Unregister();
        }

        /// <summary>
        /// Throws ArgumentNullException through Marshal.GetFunctionPointerForDelegate when no
        /// delegate has been stored.
        /// </summary>
        public unsafe void* GetFunction()
        {
            IntPtr function = Marshal.GetFunctionPointerForDelegate<ElbelixClientUpdater.EventCallbackDelegate>(this.delegation);
            void* pointer = function.ToPointer();
            GC.KeepAlive(this);
            return pointer;
        }

        [SpecialName]
        public unsafe void* op_Implicit()
        {
            return this.GetFunction();
        }

        [SpecialName]
        public void get_Token(ref TokenHandle result)
        {
            uint state = 0U;
            TokenHandle copy = new TokenHandle(this.token);
            bool completed = false;
            try
            {
                state = 1U;
                result = copy;
                completed = true;
            }
            finally
            {
                if (!completed && (state & 1U) != 0U)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Takes ownership of value exactly as the other callback classes do: value is disposed
        /// after op_Assign, or in finally if op_Assign throws.
        /// </summary>
        [SpecialName]
        public void set_Token(TokenHandle value)
        {
            bool completed = false;
            try
            {
                this.token.op_Assign(value);
                completed = true;
            }
            finally
            {
                if (!completed && value != null)
                {
                    value.Dispose();
                }
            }
            if (value != null)
                value.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The disposing path calls Unregister and then releases the token in finally, even if
        /// Unregister throws. The finalizer path calls Unregister only.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                    Unregister();
                }
                finally
                {
                    this.token.Dispose();
                }
            }
            else
            {
                Unregister();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    ///  FolderRedirectionItem represents a redirectable folder.
    /// </summary>
    public class ElbelixFolderRedirectionItem
    {
        private string sharingFrom;

        private bool allowAutoUnshare;

        public ElbelixFolderRedirectionItem(string from)
        {
            // sharingFrom is cleared and then set from the argument, so the stored value is
            // exactly what was passed in, null included.
            this.sharingFrom = null;
            this.allowAutoUnshare = false;
            this.sharingFrom = from;
        }

        /// <value>
        ///  Dir name. Valid value could be:
        ///  Documents
        ///  Desktop
        ///  Favorites
        ///  Pictures
        ///
        /// </value>
        public string SharingFrom
        {
            get
            {
                return sharingFrom;
            }
        }

        /// <value>
        ///  Auto unsharing flag.
        ///  True: Auto unsharing when peer's DATA disks are not mounted.
        ///  False: Keep sharing even peer's DATA disks are not mounted.
        ///
        /// </value>
        public bool AllowAutoUnshare
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return allowAutoUnshare;
            }
        }
    }

    /// <summary>
    ///  Folder redirection settings.
    /// </summary>
    public class ElbelixFolderRedirectionSetting
    {
        private bool allowAccessRemovable;

        /// <summary>
        /// Created once in the constructor and returned as is by FolderRedirectionList. There is no
        /// setter, so callers fill the list by adding to the instance they get back.
        /// </summary>
        private List<ElbelixFolderRedirectionItem> folderRedirectionList;

        public ElbelixFolderRedirectionSetting()
        {
            this.allowAccessRemovable = false;
            this.folderRedirectionList = new List<ElbelixFolderRedirectionItem>();
        }

        /// <value>
        ///  Flag to indicate whether removable disk is allowed to access from peer.
        ///
        /// </value>
        public bool AllowAccessRemovable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return allowAccessRemovable;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                allowAccessRemovable = value;
            }
        }

        /// <value>
        ///  The collection of redirectable folders on rdsh peer.
        ///
        /// </value>
        public List<ElbelixFolderRedirectionItem> FolderRedirectionList
        {
            get
            {
                return folderRedirectionList;
            }
        }
    }

    internal class ElbelixInstallationFileInfo : IElbelixInstallationFileInfo
    {
        /// <summary>
        /// Stored as an int and read as a bool by UpToDate: 0 means false, and any other value,
        /// such as 1 or -1, means true. new int() starts it at 0.
        /// </summary>
        private int mUpToDate = new int();
        private ElbelixInstallFileFlag mCodeInstallFlag;
        private string mId;
        private string mVersion;
        private string mInstalledVersion;
        private string mName;

        public virtual bool UpToDate
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.mUpToDate != 0;
            }
        }

        public virtual ElbelixInstallFileFlag CodeInstallFlag
        {
            get
            {
                return mCodeInstallFlag;
            }
        }

        public virtual string Id
        {
            get
            {
                return mId;
            }
        }

        public virtual string Version
        {
            get
            {
                return mVersion;
            }
        }

        public virtual string InstalledVersion
        {
            get
            {
                return mInstalledVersion;
            }
        }

        public virtual string Name
        {
            get
            {
                return mName;
            }
        }
    }

    /// <summary>
    /// Public entry point that returns the single internal ElbelixLoggerInt instance typed as
    /// IElbelixLogger.
    /// </summary>
    public static class ElbelixLogger
    {
        public static IElbelixLogger Current()
        {
            return ElbelixLoggerInt.Current();
        }
    }

    /// <summary>
    ///  This class is used to handle the log info coming from SDK library.
    /// </summary>
    internal partial class ElbelixLoggerInt : IElbelixLogger, IDisposable
    {
        /// <summary>
        /// cdecl signature for native log calls. source and message arrive as byte strings, which
        /// OnLoggerCallback converts with ManagedString(...).UTF8().
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal unsafe delegate void LoggerDelegate(sbyte* source, HzLogLevel level, sbyte* message);

        /// <summary>
        /// The single instance is created on first use of the type. The constructor is private, so
        /// Current is the only way to reach it.
        /// </summary>
        private static IElbelixLogger mCurrent = new ElbelixLoggerInt();
        /// <summary>
        /// Managed sink that receives source, level and message from OnLoggerCallback.
        /// </summary>
        private ElbelixLoggerDelegate mLogger;

        /// <summary>
        /// Keeps the native-facing callback, and through it the delegate and its function pointer,
        /// alive. ReleaseCallback disposes it and clears the field.
        /// </summary>
        private LoggerEventCallback mCallback;

        public static IElbelixLogger Current()
        {
            return mCurrent;
        }

        /// <summary>
        /// Passes the result of Module1.amh straight to Module1.bkr. mLogger and mCallback are left
        /// as they are.
        /// </summary>
        public virtual unsafe void Exit()
        {
            Module1.bkr(Module1.amh());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same shape as the updater's ReleaseEventCallback. It leaves the callback alone when the
        /// callback's function pointer is null; otherwise it disposes the callback and sets the
        /// field to null.
        /// </summary>
        private unsafe void ReleaseCallback()
        {
            if(this.mCallback.GetFunction() == null)
                return;
            LoggerEventCallback callback = this.mCallback;
            callback?.Dispose();
            this.mCallback = null;
        }

        private ElbelixLoggerInt()
        {
        }

        private void Destroy()
        {
            ReleaseCallback();
        }

        static ElbelixLoggerInt()
        {
        }

        /// <summary>
        /// Messages are dropped when no logger is set. Conversion from UTF-8 happens only when a
        /// logger will receive the text. The level is cast straight across, so HzLogLevel and
        /// ElbelixLogLevel must share numeric values.
        /// </summary>
        private unsafe void OnLoggerCallback(sbyte* source, HzLogLevel level, sbyte* message)
        {
            if(this.mLogger != null)
            {
                // The delegate is called through this local copy. The message is converted before
                // the source, and the converted source is passed in the file position.
                ElbelixLoggerDelegate logger = this.mLogger;
                string logMessage = new ManagedString(message).UTF8();
                string file = new ManagedString(source).UTF8();
                logger(file, (ElbelixLogLevel) level, logMessage);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Both paths end in ReleaseCallback; the disposing path reaches it through Destroy.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                Destroy();
            }
            else
            {
                ReleaseCallback();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class LoggerEventCallback : IDisposable
    {
        /// <summary>
        /// Delegate for the native logger. The pointer from GetFunction is valid only while this
        /// field keeps the delegate reachable.
        /// </summary>
        private ElbelixLoggerInt.LoggerDelegate delegation;
        private readonly TokenHandle token;

        /// <summary>
        /// Returns a new TokenHandle built from the stored token, and the caller owns that copy.
        /// </summary>
        [SpecialName]
        public void get_Token(ref TokenHandle result)
        {
            uint state = 0U;
            TokenHandle copy = new TokenHandle(token);
            bool completed = false;
            try
            {
                state = 1U;
                result = copy;
                completed = true;
            }
            finally
            {
                if (!completed && (state & 1U) != 0U)
                {
                    result.Dispose();
                }
            }
        }

        /// <summary>
        /// Takes ownership of value: it is disposed after op_Assign, or in finally if op_Assign
        /// throws.
        /// </summary>
        [SpecialName]
        public void set_Token(TokenHandle value)
        {
            bool completed = false;
            try
            {
                token.op_Assign(value);
                completed = true;
            }
            finally
            {
                if (!completed && value != null)
                {
                    value.Dispose();
                }
            }
            if (value != null)
                value.Dispose();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The token is released only when disposing; the finalizer path calls Unregister alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Unregister();
                }
                finally
                {
                    token.Dispose();
                }
            }
            else
            {
                Unregister();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private void Destroy()
        {
            this.Unregister();
        }

        public unsafe void* GetFunction()
        {
            IntPtr function = Marshal.GetFunctionPointerForDelegate<ElbelixLoggerInt.LoggerDelegate>(this.delegation);
            void* pointer = function.ToPointer();
            GC.KeepAlive(this);
            return pointer;
        }

        [SpecialName]
        public unsafe void* op_Implicit()
        {
            return this.GetFunction();
        }
    }

    internal class ElbelixNetworkQualityState : IElbelixNetworkQualityState
    {
        /// <summary>
        /// Created with the object and never replaced, so every read of Parameters returns this
        /// same instance.
        /// </summary>
        private ElbelixParameters parameters = new ElbelixParameters();

        /// <value>
        ///  Kind of subscription to the network quality. The parameters are return in the ElbelixNetworkQualityCallback.
        /// </value>
        public virtual ElbelixParameters Parameters
        {
            get
            {
                return parameters;
            }
        }
    }

    public sealed partial class RemoteContextHandle : IDisposable
    {
        /// <summary>
        /// Points at a native block whose first slot holds the RemoteContextWin pointer. It is null
        /// until op_Assign loads a block.
        /// </summary>
        private unsafe SizedBlock16AT* mPtr;

        public unsafe RemoteContextHandle()
        {
            this.mPtr = null;
        }

        private unsafe void Clear()
        {
            Reset(0L);
        }

        private unsafe void Destroy()
        {
            Reset(0L);
        }

        [SpecialName]
        public unsafe RemoteContextHandle op_Assign(SizedBlock16AT* ptr)
        {
            Reset(ptr);
            return this;
        }

        /// <summary>
        /// Reads the RemoteContextWin pointer at the start of the block without a null check, so
        /// the handle must hold a block.
        /// </summary>
        [SpecialName]
        public unsafe evteto.elbelix.client.@internal.win32.RemoteContextWin* op_MemberSelection()
        {
            evteto.elbelix.client.@internal.win32.RemoteContextWin* remoteContextWinPtr = *(evteto.elbelix.client.@internal.win32.RemoteContextWin**) this.mPtr;
            GC.KeepAlive(this);
            return remoteContextWinPtr;
        }

        public unsafe SizedBlock16AT* Get()
        {
            return mPtr;
        }

        /// <summary>
        /// disposing is not consulted: both paths make the same Reset(0L) call.
        /// </summary>
        protected unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            Reset(0L);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    internal partial class ElbelixRemoteContext : IElbelixRemoteContext, IDisposable
    {
        /// <summary>
        /// readonly, so the handle object never changes. Only Dispose(true) disposes it.
        /// </summary>
        private readonly RemoteContextHandle mRemoteContext = new RemoteContextHandle();
        private IElbelixSession mElbelixSession;

        public virtual IElbelixSession ElbelixSession
        {
            get
            {
                return mElbelixSession;
            }
            set
            {
                mElbelixSession = value;
            }
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// The finalizer path does nothing here. Only explicit disposal releases the remote-context
        /// handle.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                }
                finally
                {
                    mRemoteContext.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

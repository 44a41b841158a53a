/*
 * Describes one remote session bound to an IServer. It covers identity and kind flags, protocol
 * and layout, USB and storage-drive redirection state, display and input options, and commands
 * such as Connect, Disconnect, Logoff, Reset and Restart. ClientEnableMMR, AllowDisplayScaling and
 * IsEnabled are write-only, so values can be pushed into a session without being read back through
 * this contract. Connect takes an IPreference and reports a bool.
 */
using System;
using System.Collections.Generic;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface ISession
    {
        IServer Server { get; }
        string Id { get; }
        string Name { get; }
        bool IsDesktop { get; }
        bool IsApplication { get; }
        bool IsCollaboration { get; }
        bool CanReset { get; }
        bool CanRestart { get; }
        void SwitchTo();
        /// <summary>
        /// delayMS is unsigned, so the grab delay cannot be negative and 0 is the smallest value.
        /// </summary>
        void RequestGrab(uint delayMS);
        void RequestUngrab();
        void Minimize();

        RemoteProtocol Protocol { get; }
        DesktopLayout DesktopLayout { get; }
        ISessionPreference Preference { get; }
        List<IRunningApplication> RunningApplications { get; }
        bool HasRemotableContent { get; }
        bool IsMeaningful { get; }
        bool InPrelaunchMode { get; }
        bool ClientEnableMMR { set; }

        UsbSessionState UsbSessionState { get; }
        StorageDriveSessionState StorageDriveSessionState { get; }
        bool AutoConnectUsbOnInsert { get; set; }
        /// <summary>
        /// Each Tuple holds two ints matching IUsbDevice's Vid and Pid; Tuple equality is
        /// structural, so adding (1, 2) twice to the HashSet keeps one entry.
        /// </summary>
        void SetAutoConnectUsbDevicesOnInsert(HashSet<Tuple<int, int>> vidpidList);
        bool AllowDisplayScaling { set; }
        bool AutoConnectUsbOnStartup { get; set; }
        /// <summary>
        /// Startup auto-connect uses the same vid/pid set shape as the on-insert variant, but it is
        /// kept as a separate list.
        /// </summary>
        void SetAutoConnectUsbDevicesOnStartup(HashSet<Tuple<int, int>> vidpidList);

        int LogoffAfterDisconnectMins { get; }
        bool IsForeverSession { get; }
        bool IsSyncToggleKeysSupported { get; }
        bool IsMultiLaunchMode { get; }

        bool IsRelativeMouseSupported { get; }
        bool RelativeMouseEnabled { get; set; }

        bool IsFullscreen { get; set; }
        bool IsMultimon { get; set; }
        IList<int> Monitors { get; set; }
        bool ScreenCaptureEnabled { get; }
        bool IsEnabled { set; }

        DesktopSize InitialViewSize { get; }

        /// <summary>
        /// Returns 'True' if session is in focus
        /// </summary>
        bool IsActivated { get; }

        void AddRedirectUrl(string url);
        bool Connect(IPreference preference);
        void Disconnect();
        void SetLocalIMEEnable(bool enabled);
        void SetEnableWebRTCRedirection(bool enabled);
        /// <summary>
        /// Applies the removable-media flag and the folder list in one call and returns one bool
        /// for both.
        /// </summary>
        bool ApplyFolderRedirectionSetting(bool autoAccessRemovable, IList<string> sharingFolders);
        void SetGeolocationRedirectionEnabled(bool enabled);
        List<IUsbDevice> EnumerateUsbDevices();
        List<IStorageDrive> EnumerateStorageDrives();
        void SetWebrtcSharingPerm(bool allowed);
        string GetJumpListIconWithPath();
        void SetFitToViewer(bool fitToViewer);
        void SetAutoSyncToggleKeysMode(ToggleKey toggleKeys);
        /// <summary>
        /// key and modifier are raw unsigned codes; the contract maps them to no enum.
        /// </summary>
        void AddHookedHotKey(uint key, uint modifier);
        void SetActivated(bool activated);
        void DisplayChanged();
        void WorkAreaChanged();
        void SendScreenCapture();
        void SendCAD();
        void Logoff();
        void Reset();
        void Restart();
        void CancelFileCopyPaste();
        void CancelFileDragDrop();
    }
}

using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace EvteTo.Elbelix.Client.Contracts.Preferences
{
    /// <summary>
    /// Per-desktop or per-farm options, stored in the XElement in Preference and keyed by Id.
    /// </summary>
    public interface ISessionPreference
    {
        XElement Preference { get; }

        string Id { get; }

        bool AutoConnectUsbOnStartup { get; set; }

        bool AutoConnectUsbOnInsert { get; set; }

        bool AllowDisplayScaling { get; set; }

        bool IsLocalIMEEnabled { get; set; }

        int ResolutionWidth { get; set; }

        int ResolutionHeight { get; set; }

        int RemoteSystemDPI { get; set; }

        int AutoSyncToggleKeysMode { get; set; }

        int LastMonitorIndex { get; set; }

        /// <summary>
        /// Nullable, so null means no protocol is stored for this session.
        /// </summary>
        RemoteProtocol? Protocol { get; set; }

        DesktopLayout DesktopLayout { get; set; }

        /// <summary>
        /// Monitor indexes this session uses.
        /// </summary>
        List<int> SelectedMonitors { get; set; }

        int CustomWidth { get; set; }

        int CustomHeight { get; set; }

        /// <summary>
        /// <para>
        /// When user can enable per-desktop/application multi-session mode, they will
        /// have to tell whether it's global on or published app level setting.
        /// </para>
        /// <para>
        /// return null if user haven't specified it yet
        /// </para>
        /// </summary>
        bool? GetMultiSessionEnabled(string id);

        void SetMultiSessionEnabled(string id, bool enabled);

        /// <summary>
        /// Each tuple is a USB (vendor id, product id) pair; the HashSet holds each pair at most
        /// once.
        /// </summary>
        HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnStartup { get; }

        /// <summary>
        /// Adding a pair already present leaves the set unchanged, since it is a HashSet.
        /// </summary>
        void AddAutoConnectUsbDeviceOnStartup(int vid, int pid);

        void RemoveAutoConnectUsbDeviceOnStartup(int vid, int pid);

        void ClearAutoConnectUsbDeviceOnStartup();

        /// <summary>
        /// Same (vid, pid) pairs as the startup set, but applied when a device is plugged in.
        /// </summary>
        HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnInsert { get; }

        void AddAutoConnectUsbDeviceOnInsert(int vid, int pid);

        void RemoveAutoConnectUsbDeviceOnInsert(int vid, int pid);

        void ClearAutoConnectUsbDeviceOnInsert();
    }

    /// <summary>
    /// Flags values, so ALL is HKCU | HKLM and a scope can be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum RegScope : int // Let it be 1, 2, 3 for 'enum' mask operations
    {
        // Registry Write To
        HKCU = 1,
        HKLM = 2,
        ALL = HKCU | HKLM,
    }
}

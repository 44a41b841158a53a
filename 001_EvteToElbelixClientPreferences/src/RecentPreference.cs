/*
 * Stores per-session settings for a recent desktop (a RecentDesktop element keyed by desktopID)
 * and a recent farm (a RecentFarm element keyed by farmID). Each object holds one XElement, and
 * every property reads or writes it directly, so changes exist only in that element and no save
 * step happens here. Most settings are attributes of the root. The last monitor sits on a
 * LastMonitor child, and the layout, custom size and chosen monitors sit on a LastDisplaySize
 * child. FarmPreference passes its display settings to a DesktopPreference over its own element
 * and fixes the monitor index and layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// Settings for one recent desktop, all kept on the element passed in or on a new RecentDesktop
    /// element.
    /// </summary>
    public class DesktopPreference : ISessionPreference
    {
        public const string ElementName = "RecentDesktop";

        public DesktopPreference(XElement preference)
        {
            Preference = preference ?? new XElement(ElementName);
        }

        /// <summary>
        /// The cast selects the XElement constructor, since null alone would also fit the string
        /// one.
        /// </summary>
        public DesktopPreference(string id) : this((XElement)null)
        {
            Preference.SetAttributeValue("desktopID", id);
        }

        /// <summary>
        /// Never null after construction, and callers that hold this element see every later
        /// change.
        /// </summary>
        public XElement Preference { get; private set; }

        // Get set parameters.

        public string Id { get => Preference?.GetAttributeValue<string>("desktopID"); }

        /// <summary>
        /// Booleans are written with SetAttributeValue, which stores them as true or false text.
        /// </summary>
        public bool AutoConnectUsbOnStartup
        {
            get => Preference.GetAttributeValue<bool>("connectUSBOnStartup");
            set => Preference.SetAttributeValue("connectUSBOnStartup", value);
        }

        public bool AutoConnectUsbOnInsert
        {
            get => Preference.GetAttributeValue<bool>("connectUSBOnInsert");
            set => Preference.SetAttributeValue("connectUSBOnInsert", value);
        }

        /// <summary>
        /// This is the only boolean here read with a second argument, true, passed to
        /// GetAttributeValue.
        /// </summary>
        public bool AllowDisplayScaling
        {
            get => Preference.GetAttributeValue<bool>("scaledModeEnabled", true);
            set => Preference.SetAttributeValue("scaledModeEnabled", value);
        }

        public bool IsLocalIMEEnabled
        {
            get => Preference.GetAttributeValue<bool>("localIMEEnable");
            set => Preference.SetAttributeValue("localIMEEnable", value);
        }

        public int ResolutionWidth
        {
            get => Preference.GetAttributeValue<int>("resolutionWidth");
            set => Preference.SetAttributeValue("resolutionWidth", value);
        }

        public int ResolutionHeight
        {
            get => Preference.GetAttributeValue<int>("resolutionHeight");
            set => Preference.SetAttributeValue("resolutionHeight", value);
        }

        public int RemoteSystemDPI
        {
            get => Preference.GetAttributeValue<int>("remoteSystemDPI");
            set => Preference.SetAttributeValue("remoteSystemDPI", value);
        }

        public int AutoSyncToggleKeysMode
        {
            get => Preference.GetAttributeValue<int>("autoSyncToggleKeysMode");
            set => Preference.SetAttributeValue("autoSyncToggleKeysMode", value);
        }

        /// <summary>
        /// Kept on the LastMonitor child and read with int.MaxValue as its second argument.
        /// </summary>
        public int LastMonitorIndex
        {
            get => LastMonitor.GetAttributeValue<int>("monitorIndex", int.MaxValue);
            set => LastMonitor.SetAttributeValue("monitorIndex", value);
        }
        /// <summary>
        /// The enum is written as its name and read back through ValueToRemoteProtocol. Setting
        /// null removes the protocol attribute, as SetAttributeValue does for null.
        /// </summary>
        public RemoteProtocol? Protocol
        {
            get => Preference.GetAttributeValue<string>("protocol").ValueToRemoteProtocol();
            set => Preference.SetAttributeValue("protocol", value);
        }
        /// <summary>
        /// The layout, the custom size and the selected monitors all share the LastDisplaySize
        /// child.
        /// </summary>
        public DesktopLayout DesktopLayout
        {
            get => LastDisplaySize.GetAttributeValue<DesktopLayout>("displaySize");
            set => LastDisplaySize.SetAttributeValue("displaySize", value);
        }

        public int CustomWidth
        {
            get => LastDisplaySize.GetAttributeValue<int>("width");
            set => LastDisplaySize.SetAttributeValue("width", value);
        }
        public int CustomHeight
        {
            get => LastDisplaySize.GetAttributeValue<int>("height");
            set => LastDisplaySize.SetAttributeValue("height", value);
        }
        /// <summary>
        /// Read in document order, so setting [0, 2] stores two Monitor children with index 0 and 2
        /// and reads back [0, 2]. A repeated index stays as its own element.
        /// </summary>
        public List<int> SelectedMonitors
        {
            get => LastDisplaySize.RequireElement("SelectedMonitors").Elements("Monitor")
                .Select(e => e.GetAttributeValue<int>("index")).ToList();
            set
            {
                var element = LastDisplaySize.RequireElement("SelectedMonitors");
                // The old Monitor children go first, so the new list replaces the stored one
                // rather than extending it.
                element.Elements("Monitor")?.Remove();

                foreach (var index in value.OrEmpty())
                {
                    element.Add(new XElement("Monitor", new XAttribute("index", index)));
                }
            }
        }

        /// <summary>
        /// Each access asks RequireElement again instead of caching the child.
        /// </summary>
        private XElement LastMonitor => Preference.RequireElement("LastMonitor");
        private XElement LastDisplaySize => Preference.RequireElement("LastDisplaySize");

        /// <summary>
        /// A desktop keeps one multi-session choice on its own element, so id names the desktop
        /// itself; null until a choice is stored.
        /// </summary>
        public bool? GetMultiSessionEnabled(string id) =>
            Preference.Attribute("multiSession") == null ? null : Preference.GetAttributeValue<bool>("multiSession");

        /// <summary>
        /// The id is not used; one multiSession attribute on this element holds the choice.
        /// </summary>
        public void SetMultiSessionEnabled(string id, bool enabled) => Preference.SetAttributeValue("multiSession", enabled);

        /// <summary>
        /// This list lives under ConnectUSBDevicesOnStartup, and the insert list uses its own name,
        /// so the two never mix.
        /// </summary>
        public HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnStartup
        {
            get => UsbAutoConnectPreference.GetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnStartup");
            set => UsbAutoConnectPreference.SetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnStartup", value);
        }

        /// <summary>
        /// Read, change, write back: the set only reaches the XML through the setter. Tuple
        /// equality is by value, so adding (10, 20) twice keeps one pair.
        /// </summary>
        public void AddAutoConnectUsbDeviceOnStartup(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnStartup;
            list.Add(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnStartup = list;
        }

        /// <summary>
        /// Removing a pair that is not stored leaves the set as it was, yet it is still written
        /// back.
        /// </summary>
        public void RemoveAutoConnectUsbDeviceOnStartup(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnStartup;
            list.Remove(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnStartup = list;
        }

        /// <summary>
        /// Clearing hands null to SetUsbAutoConnectDeviceList for this list's name.
        /// </summary>
        public void ClearAutoConnectUsbDeviceOnStartup()
        {
            AutoConnectUsbDevicesOnStartup = null;
        }

        public HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnInsert
        {
            get => UsbAutoConnectPreference.GetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnInsert");
            set => UsbAutoConnectPreference.SetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnInsert", value);
        }

        /// <summary>
        /// Uses the same read-change-write pattern as the startup list, on the
        /// ConnectUSBDevicesOnInsert name.
        /// </summary>
        public void AddAutoConnectUsbDeviceOnInsert(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnInsert;
            list.Add(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnInsert = list;
        }

        public void RemoveAutoConnectUsbDeviceOnInsert(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnInsert;
            list.Remove(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnInsert = list;
        }

        public void ClearAutoConnectUsbDeviceOnInsert()
        {
            AutoConnectUsbDevicesOnInsert = null;
        }
    }
    
    /// <summary>
    /// Settings for one recent farm: USB lists as for a desktop, display values on the shared
    /// element, and multi-session flags per application.
    /// </summary>
    public class FarmPreference : ISessionPreference
    {
        public const string ElementName = "RecentFarm";

        private XElement RecentApp => Preference.RequireElement("RecentApp");

        public FarmPreference(XElement preference)
        {
            Preference = preference ?? new XElement(ElementName);
        }

        public FarmPreference(string id) : this((XElement)null)
        {
            Preference.SetAttributeValue("farmID", id);
        }

        public XElement Preference { get; private set; }

        // Get set parameters.

        public string Id { get => Preference?.GetAttributeValue<string>("farmID"); }

        public bool AutoConnectUsbOnStartup
        {
            get => Preference.GetAttributeValue<bool>("connectUSBOnStartup");
            set => Preference.SetAttributeValue("connectUSBOnStartup", value);
        }

        public bool AutoConnectUsbOnInsert
        {
            get => Preference.GetAttributeValue<bool>("connectUSBOnInsert");
            set => Preference.SetAttributeValue("connectUSBOnInsert", value);
        }

        public int LastMonitorIndex
        {
            // A farm has no stored monitor, so -1 is always returned and nothing is stored.
            get => -1;
            set { }
        }

        /// <summary>
        /// Every farm reports a fullscreen layout and discards whatever is set.
        /// </summary>
        public DesktopLayout DesktopLayout
        {
            get => DesktopLayout.Fullscreen;
            set { }
        }

        /// <summary>
        /// The display settings are kept on the farm element under the same names as a desktop's.
        /// </summary>
        private DesktopPreference Display => new DesktopPreference(Preference);

        /// <summary>
        /// Display makes a fresh wrapper over this same element on each access. These reads and
        /// writes therefore land on the farm element, and the wrapper keeps no state.
        /// </summary>
        public bool AllowDisplayScaling { get => Display.AllowDisplayScaling; set => Display.AllowDisplayScaling = value; }

        public bool IsLocalIMEEnabled { get => Display.IsLocalIMEEnabled; set => Display.IsLocalIMEEnabled = value; }

        public int ResolutionWidth { get => Display.ResolutionWidth; set => Display.ResolutionWidth = value; }

        public int ResolutionHeight { get => Display.ResolutionHeight; set => Display.ResolutionHeight = value; }

        public int RemoteSystemDPI { get => Display.RemoteSystemDPI; set => Display.RemoteSystemDPI = value; }

        public int AutoSyncToggleKeysMode { get => Display.AutoSyncToggleKeysMode; set => Display.AutoSyncToggleKeysMode = value; }

        public RemoteProtocol? Protocol { get => Display.Protocol; set => Display.Protocol = value; }

        /// <summary>
        /// The selected monitors and custom size are stored under a LastDisplaySize child of the
        /// farm element, though this class's own DesktopLayout never reads that child.
        /// </summary>
        public List<int> SelectedMonitors { get => Display.SelectedMonitors; set => Display.SelectedMonitors = value; }

        public int CustomWidth { get => Display.CustomWidth; set => Display.CustomWidth = value; }

        public int CustomHeight { get => Display.CustomHeight; set => Display.CustomHeight = value; }

        /// <summary>
        /// Uses the same element names as DesktopPreference, so both kinds share one USB list
        /// layout.
        /// </summary>
        public HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnStartup
        {
            get => UsbAutoConnectPreference.GetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnStartup");
            set => UsbAutoConnectPreference.SetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnStartup", value);
        }

        /// <summary>
        /// Read, change and write back as with a desktop; the set must go through the setter to be
        /// stored.
        /// </summary>
        public void AddAutoConnectUsbDeviceOnStartup(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnStartup;
            list.Add(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnStartup = list;
        }

        public void RemoveAutoConnectUsbDeviceOnStartup(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnStartup;
            list.Remove(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnStartup = list;
        }

        public void ClearAutoConnectUsbDeviceOnStartup()
        {
            AutoConnectUsbDevicesOnStartup = null;
        }

        public HashSet<Tuple<int, int>> AutoConnectUsbDevicesOnInsert
        {
            get => UsbAutoConnectPreference.GetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnInsert");
            set => UsbAutoConnectPreference.SetUsbAutoConnectDeviceList(Preference, "ConnectUSBDevicesOnInsert", value);
        }

        public void AddAutoConnectUsbDeviceOnInsert(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnInsert;
            list.Add(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnInsert = list;
        }

        public void RemoveAutoConnectUsbDeviceOnInsert(int vid, int pid)
        {
            var list = AutoConnectUsbDevicesOnInsert;
            list.Remove(new Tuple<int, int>(vid, pid));
            AutoConnectUsbDevicesOnInsert = list;
        }

        public void ClearAutoConnectUsbDeviceOnInsert()
        {
            AutoConnectUsbDevicesOnInsert = null;
        }

        /// <summary>
        /// Scans RecentApp children in document order and returns the first whose AppId equals id.
        /// For example, for id "x" with a child AppId="x" multiSession="true" it gives true, and it
        /// gives null when no child matches.
        /// </summary>
        public bool? GetMultiSessionEnabled(string id)
        {
            foreach (var app in Preference.Elements("RecentApp"))
            {
                if (app.GetAttributeValue<string>("AppId").Equals(id))
                {
                    return app.GetAttributeValue<bool>("multiSession");
                }
            }
            return null;
        }

        public void SetMultiSessionEnabled(string id, bool enabled)
        {
            // RequireElement is asked for the RecentApp child with this AppId, and only that
            // child's multiSession attribute is set.
            Preference.RequireElement("RecentApp", "AppId", id).SetAttributeValue("multiSession", enabled);
        }
    }
}

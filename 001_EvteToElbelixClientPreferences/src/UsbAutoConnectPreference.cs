/*
 * Extension methods that read and write a set of USB vendor/product ID pairs. The pairs are stored
 * as Device children under a named child element, with both IDs written as hexadecimal text.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.Preferences
{
    /// <summary>
    /// <example>
    /// <ShadowUsbConnectBehavior>
    /// <DeviceConnectBehavior defaultVal="enable">
    ///     <Device vid="1234" pid="5678" />
    /// </DeviceConnectBehavior>
    /// </ShadowUsbConnectBehavior>
    /// </example>
    /// </summary>
    public static class UsbAutoConnectPreference
    {
        public static HashSet<Tuple<int, int>> GetUsbAutoConnectDeviceList(this XElement preference, string node)
        {
            var devices = new HashSet<Tuple<int, int>>();
            var autoConnectPref = preference.RequireElement(node);
            foreach (var device in autoConnectPref.Elements("Device"))
            {
                var vid = device.GetAttributeValue<string>("vid");
                var pid = device.GetAttributeValue<string>("pid");
                // Both IDs are parsed as base 16, so vid "1234" becomes 4660. Tuple equality
                // compares items, so repeated devices collapse into one entry.
                devices.Add(new Tuple<int, int>(Convert.ToInt32(vid, 16), Convert.ToInt32(pid, 16)));
            }
            return devices;
        }

        public static void SetUsbAutoConnectDeviceList(this XElement preference, string node, HashSet<Tuple<int, int>> devices)
        {
            var connectPref = preference.RequireElement(node);
            connectPref.Elements("Device")?.Remove();
            foreach (var d in devices.OrEmpty())
            {
                // Writes uppercase hex without leading zeros, so 2748 becomes "ABC". The old
                // Device children are removed first so that the set replaces them.
                connectPref.Add(new XElement("Device", new XAttribute("vid", d.Item1.ToString("X")), new XAttribute("pid", d.Item2.ToString("X"))));
            }
        }
    }
}

/*
 * Stand-in for the native client library: the client object (ElbelixClient's native side).
 * Written from the SDK's callers only; the real library is not available here.
 * The client is one HostObject. Its settings live in its Values (getters read the stored value,
 * setters store it), except the fields that ElbelixClient reads straight out of the library's
 * settings struct (Module1.agp()): those live in a native block laid out at the offsets
 * ElbelixClient reads, with strings as 24-byte string buffers (text pointer in the first field,
 * capacity at +20) and string lists as {begin, end} pointer pairs over such buffers.
 * The client's printers, webcams, microphones and audio outputs are the ones the broker's data file
 * lists under "client" (HostBroker.cs), read when the client object is made; a session's USB devices
 * and drives are listed by the broker when it launches the session. Also the client's drives that
 * sessions redirect (ElbelixStorageDrive).
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using evteto.elbelix.client.@internal;

namespace std
{
    /// <summary>A string buffer inside the settings struct (24 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct NativeStringBuffer { }

    /// <summary>A list of string buffers inside the settings struct: begin and end pointers.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct NativeStringList { }
}

namespace evteto.elbelix.client
{
    /// <summary>Same values as ElbelixAudioOutDeviceSelectOption.</summary>
    public enum HzAudioOutDeviceSelectOption { Default, All, Custom }
}

namespace EvteTo.Elbelix.Client.SDK
{
    internal static unsafe partial class NativeMethods
    {
        private const int SettingsSize = 1024;
        private const int StringBufferSize = 24;
        private static readonly object sClientLock = new object();
        private static HostObject sClient;

        /// <summary>The client object, made on first use.</summary>
        internal static HostObject Client
        {
            get
            {
                lock (sClientLock)
                {
                    if (sClient == null)
                    {
                        sClient = HostTable.Create("Client");
                        sClient.Set("Settings", (IntPtr)NativeMemory.AllocZeroed(SettingsSize));
                        var version = typeof(NativeMethods).Assembly.GetName().Version ?? new Version(0, 0);
                        sClient.Set("MarketVersion", $"{version.Major}.{version.Minor}");
                        sClient.Set("ProductVersion", version.ToString(3));
                        sClient.Set("BuildNumber", version.Revision.ToString());
                        sClient.Set("CopyrightYears", DateTime.Now.Year.ToString());
                        sClient.Set("ClientType", OperatingSystem.IsWindows() ? "Windows" : Environment.OSVersion.Platform.ToString());
                        HostBroker.BrokerClient devices = HostBroker.Load().Client;
                        sClient.Set("PrinterList", devices.Printers.Select((name, i) => (IElbelixPrinterInfo)new ElbelixPrinterInfo(name, i == 0, false)).ToList());
                        sClient.Set("RtavWebcamList", devices.Webcams.Select(name => (IElbelixRtavDeviceInfo)new ElbelixRtavDeviceInfo(name, name)).ToList());
                        sClient.Set("RtavMicrophoneList", devices.Microphones.Select(name => (IElbelixRtavDeviceInfo)new ElbelixRtavDeviceInfo(name, name)).ToList());
                        sClient.Set("AudioOutDeviceList", devices.AudioOutputs.Select(name => (IElbelixAudioOutDeviceInfo)new ElbelixAudioOutDeviceInfo(name, name)).ToList());
                    }
                    return sClient;
                }
            }
        }

        /// <summary>Starts the client library for a UI language; false if it is already running.</summary>
        public static bool Client_Init(string localeLanguage)
        {
            if (Client.Get<bool>("Initialized"))
                return false;
            Client.Set("LocaleLanguage", localeLanguage);
            Client.Set("Initialized", true);
            return true;
        }

        public static void Client_Exit()
        {
            Client.Set("Initialized", false);
            Client.Values.Remove("EventCallback");
        }

        /// <summary>Registers the client's event callback (ElbelixClient.EventCallbackDelegate); null unregisters.</summary>
        public static void Client_SetEventCallback(void* callback, void* clientData)
        {
            Client.Set("EventCallback", (IntPtr)callback);
            Client.Set("EventClientData", (IntPtr)clientData);
        }

        public static bool Client_GetBool(string name) => Client.Get<bool>(name);
        public static void Client_SetBool(string name, bool value) => Client.Set(name, value);
        public static uint Client_GetUInt(string name) => Client.Get<uint>(name);
        public static void Client_SetUInt(string name, uint value) => Client.Set(name, value);
        public static int Client_GetInt(string name) => Client.Get<int>(name);
        public static void Client_SetInt(string name, int value) => Client.Set(name, value);
        public static sbyte* Client_GetString(string name) => Client.Utf8(Client.Get<string>(name));
        public static void Client_SetString(string name, string value) => Client.Set(name, value);
        public static object Client_GetObject(string name) => Client.Get<object>(name);
        public static void Client_SetObject(string name, object value) => Client.Set(name, value);

        /// <summary>
        /// Logging in as the Windows user needs a domain account on Windows.
        /// </summary>
        public static bool Client_CanLoginAsCurrentUser() =>
            OperatingSystem.IsWindows() && !string.Equals(Environment.UserDomainName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);

        /// <summary>Azure AD sign-in needs a device joined to it; this host joins none.</summary>
        public static bool Client_CanAzureActiveDirectoryLogin() => Client.Get<bool>("AzureActiveDirectoryJoined");

        /// <summary>Writes text into a string buffer of the settings struct.</summary>
        public static void Client_SetSettingString(byte* buffer, string value)
        {
            *(sbyte**)buffer = Client.Utf8(value ?? string.Empty);
            *(uint*)(buffer + 16) = (uint)(value?.Length ?? 0);
            *(uint*)(buffer + 20) = 16u;                    // capacity 16 and up: the text is behind the pointer
        }

        /// <summary>Writes a list of strings into a string list of the settings struct.</summary>
        public static void Client_SetSettingStringList(byte* list, string[] values)
        {
            int count = values?.Length ?? 0;
            NativeMemory.Free((void*)*(long*)list);
            byte* items = count == 0 ? null : (byte*)NativeMemory.AllocZeroed((nuint)(count * StringBufferSize));
            for (int i = 0; i < count; i++)
                Client_SetSettingString(items + i * StringBufferSize, values[i]);
            *(long*)list = (long)items;
            *(long*)(list + 8) = (long)(items + count * StringBufferSize);
        }
    }

    internal static unsafe partial class Module1
    {
        /// <summary>The client's settings struct.</summary>
        public static void* agp() => (void*)NativeMethods.Client.Get<IntPtr>("Settings");

        public static int atp(void* settings) => NativeMethods.Client.Get<int>("AudioOutDeviceSelectOption");

        public static void atq(void* settings, evteto.elbelix.client.HzAudioOutDeviceSelectOption value) =>
            NativeMethods.Client.Set("AudioOutDeviceSelectOption", (int)value);

        public static void atr(void* settings, int value) => NativeMethods.Client.Set("AllowDataSharing", value != 0);

        public static void ats(void* settings, int value) => NativeMethods.Client.Set("ClientInfoSkipMachineDNEnabled", value != 0);

        // ---- information about the machine the client runs on ------------------------------

        public static sbyte* CdkClientInfo_GetDomain() => NativeMethods.Client.Utf8(Environment.UserDomainName);

        public static sbyte* CdkClientInfo_GetHostname() => NativeMethods.Client.Utf8(Dns.GetHostName());

        public static sbyte* CdkClientInfo_GetIpAddress() => NativeMethods.Client.Utf8(ActiveInterface()?.GetIPProperties().UnicastAddresses
            .Select(a => a.Address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? IPAddress.Loopback.ToString());

        public static sbyte* CdkClientInfo_GetMacAddress() => NativeMethods.Client.Utf8(
            string.Join("-", (ActiveInterface()?.GetPhysicalAddress().GetAddressBytes() ?? Array.Empty<byte>()).Select(b => b.ToString("X2"))));

        /// <summary>The first network interface that is up and is not the loopback.</summary>
        private static NetworkInterface ActiveInterface() => NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
    }

    internal static unsafe partial class Interop
    {
        // ---- client drives (state values as ElbelixStorageDriveState) ------------------------

        public static sbyte* StorageDrive_GetName(StorageDrive* drive) { HostObject obj = HostTable.Get(drive); return obj.Utf8(obj.Get<string>("Name")); }

        public static sbyte* StorageDrive_GetDescription(StorageDrive* drive) { HostObject obj = HostTable.Get(drive); return obj.Utf8(obj.Get<string>("Description")); }

        public static int StorageDrive_GetState(StorageDrive* drive) => HostTable.Get(drive).Get<int>("State");

        public static bool StorageDrive_Connect(StorageDrive* drive)
        {
            HostTable.Get(drive).Set("State", (int)ElbelixStorageDriveState.Shared);
            return true;
        }

        public static bool StorageDrive_Disconnect(StorageDrive* drive)
        {
            HostTable.Get(drive).Set("State", (int)ElbelixStorageDriveState.Unshared);
            return true;
        }
    }
}

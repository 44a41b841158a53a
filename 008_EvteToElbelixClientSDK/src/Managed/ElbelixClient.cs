/*
 * Completes ElbelixClient (017's EvteTo.Elbelix.Client.SDK.cs) as the SDK's IElbelixClient.
 * The settings that file reads out of the library's settings struct get their setters here, on the
 * same fields; the other settings go through the client's native getters and setters.
 */
using System;
using System.Collections.Generic;

namespace EvteTo.Elbelix.Client.SDK
{
    public partial class ElbelixClient : IElbelixClient
    {
        // ---- life cycle ----------------------------------------------------------------------

        public bool Init(string localeLanguage)
        {
            // Native initialisation runs first, and its result is only handed back: the event
            // callback below is registered even when Client_Init returns false.
            bool result = NativeMethods.Client_Init(localeLanguage);
            unsafe
            {
                // The holder wrapping OnEventCallback is kept in mEventCallback so that Exit can
                // later unregister and dispose this same instance.
                mEventCallback = new NativeCallbackHolder(new EventCallbackDelegate(OnEventCallback));
                NativeMethods.Client_SetEventCallback(mEventCallback.GetFunction(), null);
            }
            return result;
        }

        /// <summary>
        /// Tears down in the reverse order of Init: the callback is cleared, then its holder is
        /// freed, then the native client is shut down.
        /// </summary>
        public void Exit()
        {
            unsafe
            {
                // The callback is unregistered before the holder is disposed, so the native side
                // is no longer given a function whose holder has gone.
                NativeMethods.Client_SetEventCallback(null, null);
            }
            // The null-conditional lets Exit run when Init never set the holder, and clearing the
            // field afterwards makes a second Exit skip this step.
            mEventCallback?.Dispose();
            mEventCallback = null;
            // Client_Exit comes last, once the managed callback is no longer registered.
            NativeMethods.Client_Exit();
        }

        /// <summary>
        /// Body of the thread InitAsync starts: gives it a dispatcher and runs it until
        /// ExitAsync or RequestShutdown shuts it down.
        /// </summary>
        private void UIThreadProc()
        {
            // The dispatcher is captured before Run, because Run does not return until the loop is
            // shut down, so nothing placed after it would run while the thread is serving.
            mDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            System.Windows.Threading.Dispatcher.Run();
        }

        public unsafe IElbelixServer CreateElbelixServer(string url)
        {
            // Each call wraps whatever handle Client_CreateServer returns for the url in a new
            // ElbelixServer; the url is passed on as given.
            return new ElbelixServer(NativeMethods.Client_CreateServer(url));
        }

        /// <summary>
        /// Both capability checks ask the native client on every call; nothing is cached here.
        /// </summary>
        public bool CanLoginAsCurrentUser() => NativeMethods.Client_CanLoginAsCurrentUser();

        public bool CanAzureActiveDirectoryLogin() => NativeMethods.Client_CanAzureActiveDirectoryLogin();

        /// <summary>
        /// These three factories only construct the SDK's own info objects from the given values
        /// and make no native call; they give callers items for lists such as PrinterList or
        /// AudioOutPreferredDeviceList.
        /// </summary>
        public IElbelixRtavDeviceInfo CreateElbelixRtavDeviceInfo(string id, string name) => new ElbelixRtavDeviceInfo(id, name);

        public IElbelixPrinterInfo CreateElbelixPrinterInfo(string name, bool isDefault, bool isSelected) => new ElbelixPrinterInfo(name, isDefault, isSelected);

        public IElbelixAudioOutDeviceInfo CreateElbelixAudioOutDeviceInfo(string guid, string description) => new ElbelixAudioOutDeviceInfo(guid, description);

        // ---- setters of the settings struct fields read in EvteTo.Elbelix.Client.SDK.cs ----------

        private static unsafe byte* Settings => (byte*)Module1.agp();

        /// <summary>
        /// Writes a single byte at a byte offset into the settings struct: true becomes 1 and false
        /// 0, so SetFlag(524, true) sets byte 524 to 1. Settings is fetched afresh on each call
        /// rather than cached.
        /// </summary>
        private static unsafe void SetFlag(int offset, bool value) => Settings[offset] = (byte)(value ? 1 : 0);

        /// <summary>
        /// Unlike SetFlag, the first argument is an index counted in 4-byte ints, not a byte
        /// offset: SetInt(13, v) writes bytes 52 to 55 and SetInt(155, v) writes bytes 620 to 623.
        /// </summary>
        private static unsafe void SetInt(int index, int value) => ((int*)Settings)[index] = value;

        /// <summary>
        /// Hands the address of the slot at this byte offset to the native setter and leaves
        /// writing the slot to that function.
        /// </summary>
        private static unsafe void SetText(int offset, string value) => NativeMethods.Client_SetSettingString(Settings + offset, value);

        /// <summary>
        /// Each explicit member reads through the class property of the same name and writes the
        /// struct field directly; the enum is stored as its underlying int at index 13, which is
        /// byte offset 52.
        /// </summary>
        ElbelixCertificateMode IElbelixClient.CertificateMode { get => CertificateMode; set => SetInt(13, (int)value); }
        /// <summary>
        /// Flag offsets are bytes and mostly step by 8 (524, 532, 540 and so on); a wrong offset
        /// would silently write a different field, with no error raised.
        /// </summary>
        bool IElbelixClient.EnableDamageOverlays { get => EnableDamageOverlays; set => SetFlag(524, value); }
        bool IElbelixClient.EnableMoveDrivenHostDrag { get => EnableMoveDrivenHostDrag; set => SetFlag(532, value); }
        bool IElbelixClient.EnableTitlebarHostDrag { get => EnableTitlebarHostDrag; set => SetFlag(540, value); }
        bool IElbelixClient.EnableOptimizedWindowResize { get => EnableOptimizedWindowResize; set => SetFlag(548, value); }
        bool IElbelixClient.EnableNotificationAreaRedirection { get => EnableNotificationAreaRedirection; set => SetFlag(556, value); }
        bool IElbelixClient.EnableAeroPeek { get => EnableAeroPeek; set => SetFlag(564, value); }
        bool IElbelixClient.ForceFloatingLanguageBarOff { get => ForceFloatingLanguageBarOff; set => SetFlag(572, value); }
        bool IElbelixClient.GHIMessagesOverMKSControl { get => GHIMessagesOverMKSControl; set => SetFlag(580, value); }
        bool IElbelixClient.AlwaysRespectTopMostWindowStyle { get => AlwaysRespectTopMostWindowStyle; set => SetFlag(588, value); }
        bool IElbelixClient.RefreshDesktopIcons { get => RefreshDesktopIcons; set => SetFlag(596, value); }
        bool IElbelixClient.AllowConvertNormalWindowToMenu { get => AllowConvertNormalWindowToMenu; set => SetFlag(604, value); }
        /// <summary>
        /// These flags sit lower in the struct, at bytes 384, 392, 400 and 460, but follow the same
        /// one-byte rule.
        /// </summary>
        bool IElbelixClient.EnableFIPSMode { get => EnableFIPSMode; set => SetFlag(384, value); }
        bool IElbelixClient.ForceUnityPaused { get => ForceUnityPaused; set => SetFlag(392, value); }
        bool IElbelixClient.ForceUnityOff { get => ForceUnityOff; set => SetFlag(400, value); }
        bool IElbelixClient.EventBasedScrollingEnabled { get => EventBasedScrollingEnabled; set => SetFlag(460, value); }
        bool IElbelixClient.EnableSoftKeypad { get => EnableSoftKeypad; set => SetFlag(612, value); }
        /// <summary>
        /// The TLS 1.1 and 1.2 switches are bytes 92 and 100 of this struct, while TLSv1_3Disabled
        /// further down goes through the named native setter instead.
        /// </summary>
        bool IElbelixClient.TLSv1_1Disabled { get => TLSv1_1Disabled; set => SetFlag(92, value); }
        bool IElbelixClient.TLSv1_2Disabled { get => TLSv1_2Disabled; set => SetFlag(100, value); }
        bool IElbelixClient.NoTSCAddins { get => NoTSCAddins; set => SetFlag(808, value); }
        bool IElbelixClient.AllowSplitMKSWindow { get => AllowSplitMKSWindow; set => SetFlag(628, value); }
        /// <summary>
        /// The uint is cast to int, which in the default unchecked context keeps all 32 bits, so
        /// 4294967295 is written as the bit pattern of -1; index 155 is byte 620.
        /// </summary>
        uint IElbelixClient.MouseMoveMaxLatencyMsec { get => MouseMoveMaxLatencyMsec; set => SetInt(155, (int)value); }
        /// <summary>
        /// Index 129 is byte 516; the two BENIT counts below use indices 182 and 184, bytes 728 and
        /// 736.
        /// </summary>
        uint IElbelixClient.BlastCloseTimeoutMsec { get => BlastCloseTimeoutMsec; set => SetInt(129, (int)value); }
        uint IElbelixClient.BENITServerTcpConnectCount { get => BENITServerTcpConnectCount; set => SetInt(182, (int)value); }
        uint IElbelixClient.BENITServerUdpSendCount { get => BENITServerUdpSendCount; set => SetInt(184, (int)value); }
        /// <summary>
        /// Text settings use byte offsets, like the flags, here 304, 636, 664, 108, 700 and 780,
        /// and all go through the native string setter.
        /// </summary>
        string IElbelixClient.IpProtocolUsage { get => IpProtocolUsage; set => SetText(304, value); }
        string IElbelixClient.DesktopIcon { get => DesktopIcon; set => SetText(636, value); }
        string IElbelixClient.ApplicationIcon { get => ApplicationIcon; set => SetText(664, value); }
        string IElbelixClient.CipherString { get => CipherString; set => SetText(108, value); }
        string IElbelixClient.BENITServerConnectionMode { get => BENITServerConnectionMode; set => SetText(700, value); }
        string IElbelixClient.VirtualChannelDLLs { get => VirtualChannelDLLs; set => SetText(780, value); }

        /// <summary>
        /// The server list is written through a separate native list setter at byte offset 332,
        /// with the whole array passed at once.
        /// </summary>
        unsafe string[] IElbelixClient.ServersTrustedForCreds
        {
            get => ServersTrustedForCreds;
            set => NativeMethods.Client_SetSettingStringList(Settings + 332, value);
        }

        // ---- settings held by the client object ------------------------------------------------

        private static unsafe string GetText(string name) => new ManagedString(NativeMethods.Client_GetString(name)).UTF8();

        /// <summary>
        /// Returns the native object only when it is a List&lt;T&gt;; null or any other type yields
        /// a new empty list, so callers never see null, but changing that fallback list does
        /// nothing on the native side unless it is set back.
        /// </summary>
        private static List<T> GetList<T>(string name) => NativeMethods.Client_GetObject(name) as List<T> ?? new List<T>();

        /// <summary>
        /// From here each setting is keyed by its own property name through nameof, so renaming a
        /// property changes the key sent to the native client. Set-only properties like this one
        /// have no getter here.
        /// </summary>
        public uint GlobalMaxDumpCount { set => NativeMethods.Client_SetUInt(nameof(GlobalMaxDumpCount), value); }
        public string GlobalDumpType { set => NativeMethods.Client_SetString(nameof(GlobalDumpType), value); }
        public bool EnableHighQualityTaskbarIcons { get => NativeMethods.Client_GetBool(nameof(EnableHighQualityTaskbarIcons)); set => NativeMethods.Client_SetBool(nameof(EnableHighQualityTaskbarIcons), value); }

        /// <summary>The USB arbitration service runs only while it is enabled and supported.</summary>
        public ElbelixBeltanoServiceStatus BeltanoServiceStatus =>
            BeltanoSupported && BeltanoServiceEnabled ? ElbelixBeltanoServiceStatus.Running : ElbelixBeltanoServiceStatus.Stopped;

        /// <summary>
        /// BeltanoServiceStatus reads this and BeltanoSupported on each access, so it reports
        /// Running only when both native values are true at that moment.
        /// </summary>
        public bool BeltanoServiceEnabled { get => NativeMethods.Client_GetBool(nameof(BeltanoServiceEnabled)); set => NativeMethods.Client_SetBool(nameof(BeltanoServiceEnabled), value); }
        /// <summary>
        /// Read-only values such as this one are reported by the native client and have no setter.
        /// </summary>
        public bool BeltanoMyselfProtected => NativeMethods.Client_GetBool(nameof(BeltanoMyselfProtected));
        public bool BeltanoSupported => NativeMethods.Client_GetBool(nameof(BeltanoSupported));
        public uint ForceUnityTimeout { get => NativeMethods.Client_GetUInt(nameof(ForceUnityTimeout)); set => NativeMethods.Client_SetUInt(nameof(ForceUnityTimeout), value); }
        public bool AllowClientBlastCodec { get => NativeMethods.Client_GetBool(nameof(AllowClientBlastCodec)); set => NativeMethods.Client_SetBool(nameof(AllowClientBlastCodec), value); }
        public bool HardwareSupportsHEVC => NativeMethods.Client_GetBool(nameof(HardwareSupportsHEVC));
        public bool AllowClientHEVCYUV444 { get => NativeMethods.Client_GetBool(nameof(AllowClientHEVCYUV444)); set => NativeMethods.Client_SetBool(nameof(AllowClientHEVCYUV444), value); }
        public bool HardwareSupportsHEVCYUV444 => NativeMethods.Client_GetBool(nameof(HardwareSupportsHEVCYUV444));
        public bool HardwareSupportsHEVCHDR => NativeMethods.Client_GetBool(nameof(HardwareSupportsHEVCHDR));
        public bool AllowClientAV1 { get => NativeMethods.Client_GetBool(nameof(AllowClientAV1)); set => NativeMethods.Client_SetBool(nameof(AllowClientAV1), value); }
        public bool HardwareSupportsAV1 => NativeMethods.Client_GetBool(nameof(HardwareSupportsAV1));
        public string EnableWindowOptimizations { get => GetText(nameof(EnableWindowOptimizations)); set => NativeMethods.Client_SetString(nameof(EnableWindowOptimizations), value); }
        public string DecodeCapsProbingMode { get => GetText(nameof(DecodeCapsProbingMode)); set => NativeMethods.Client_SetString(nameof(DecodeCapsProbingMode), value); }
        public uint DecoderImageCacheSize { get => NativeMethods.Client_GetUInt(nameof(DecoderImageCacheSize)); set => NativeMethods.Client_SetUInt(nameof(DecoderImageCacheSize), value); }
        public string Windows365DesktopIcon { get => GetText(nameof(Windows365DesktopIcon)); set => NativeMethods.Client_SetString(nameof(Windows365DesktopIcon), value); }
        /// <summary>
        /// The window handle goes through Client_SetObject, like the lists and arrays below, rather
        /// than through the integer setters.
        /// </summary>
        public IntPtr HostWindowHandle { set => NativeMethods.Client_SetObject(nameof(HostWindowHandle), value); }
        public string MarketVersion => GetText(nameof(MarketVersion));
        public string ProductVersion => GetText(nameof(ProductVersion));
        public string BuildNumber => GetText(nameof(BuildNumber));
        public string CopyrightYears => GetText(nameof(CopyrightYears));
        public string CipherSuites { get => GetText(nameof(CipherSuites)); set => NativeMethods.Client_SetString(nameof(CipherSuites), value); }
        public string SSLSignatureAlgorithms { get => GetText(nameof(SSLSignatureAlgorithms)); set => NativeMethods.Client_SetString(nameof(SSLSignatureAlgorithms), value); }
        public string SSLSupportedGroups { get => GetText(nameof(SSLSupportedGroups)); set => NativeMethods.Client_SetString(nameof(SSLSupportedGroups), value); }
        public bool DisableOnlineRevocationCheck { get => NativeMethods.Client_GetBool(nameof(DisableOnlineRevocationCheck)); set => NativeMethods.Client_SetBool(nameof(DisableOnlineRevocationCheck), value); }
        public bool StrictCertRevocationCheck { get => NativeMethods.Client_GetBool(nameof(StrictCertRevocationCheck)); set => NativeMethods.Client_SetBool(nameof(StrictCertRevocationCheck), value); }
        /// <summary>
        /// The enum is cast from the native int as is, so a number the enum does not name comes
        /// back unchanged as that value.
        /// </summary>
        public ElbelixProtocolCertificateMode ProtocolCertificateMode { get => (ElbelixProtocolCertificateMode)NativeMethods.Client_GetInt(nameof(ProtocolCertificateMode)); set => NativeMethods.Client_SetInt(nameof(ProtocolCertificateMode), (int)value); }
        public bool TLSv1_3Disabled { get => NativeMethods.Client_GetBool(nameof(TLSv1_3Disabled)); set => NativeMethods.Client_SetBool(nameof(TLSv1_3Disabled), value); }
        public bool PrinterRedirEnabled { set => NativeMethods.Client_SetBool(nameof(PrinterRedirEnabled), value); }
        /// <summary>
        /// The getter goes through GetList and so falls back to an empty list; the setter hands the
        /// given list object to the native side.
        /// </summary>
        public List<IElbelixPrinterInfo> PrinterList { get => GetList<IElbelixPrinterInfo>(nameof(PrinterList)); set => NativeMethods.Client_SetObject(nameof(PrinterList), value); }
        public ElbelixPrinterRedirOption PrinterRedirOption { get => (ElbelixPrinterRedirOption)NativeMethods.Client_GetInt(nameof(PrinterRedirOption)); set => NativeMethods.Client_SetInt(nameof(PrinterRedirOption), (int)value); }
        public uint RtavVersion => NativeMethods.Client_GetUInt(nameof(RtavVersion));
        public bool RtavEnabled => NativeMethods.Client_GetBool(nameof(RtavEnabled));
        /// <summary>
        /// Device lists are read-only here; only the preferred device can be set.
        /// </summary>
        public List<IElbelixRtavDeviceInfo> RtavWebcamList => GetList<IElbelixRtavDeviceInfo>(nameof(RtavWebcamList));
        /// <summary>
        /// Unlike the lists, a missing or mismatched object comes back as null, because as has no
        /// fallback here.
        /// </summary>
        public IElbelixRtavDeviceInfo RtavPreferredWebcam { get => NativeMethods.Client_GetObject(nameof(RtavPreferredWebcam)) as IElbelixRtavDeviceInfo; set => NativeMethods.Client_SetObject(nameof(RtavPreferredWebcam), value); }
        public List<IElbelixRtavDeviceInfo> RtavMicrophoneList => GetList<IElbelixRtavDeviceInfo>(nameof(RtavMicrophoneList));
        public IElbelixRtavDeviceInfo RtavPreferredMicrophone { get => NativeMethods.Client_GetObject(nameof(RtavPreferredMicrophone)) as IElbelixRtavDeviceInfo; set => NativeMethods.Client_SetObject(nameof(RtavPreferredMicrophone), value); }
        public ElbelixMicrophoneDeviceOption RtavMicrophoneOption { get => (ElbelixMicrophoneDeviceOption)NativeMethods.Client_GetInt(nameof(RtavMicrophoneOption)); set => NativeMethods.Client_SetInt(nameof(RtavMicrophoneOption), (int)value); }
        public List<IElbelixAudioOutDeviceInfo> AudioOutDeviceList => GetList<IElbelixAudioOutDeviceInfo>(nameof(AudioOutDeviceList));
        /// <summary>
        /// Preferred audio devices are set as a whole list, whose items can come from
        /// CreateElbelixAudioOutDeviceInfo.
        /// </summary>
        public List<IElbelixAudioOutDeviceInfo> AudioOutPreferredDeviceList { get => GetList<IElbelixAudioOutDeviceInfo>(nameof(AudioOutPreferredDeviceList)); set => NativeMethods.Client_SetObject(nameof(AudioOutPreferredDeviceList), value); }
        public string TunnelProxyBypassList { set => NativeMethods.Client_SetString(nameof(TunnelProxyBypassList), value); }
        public bool CodeDownloadSupported { set => NativeMethods.Client_SetBool(nameof(CodeDownloadSupported), value); }
        public bool CodeDownloadV2Supported { set => NativeMethods.Client_SetBool(nameof(CodeDownloadV2Supported), value); }
        public bool CodeMonitor { set => NativeMethods.Client_SetBool(nameof(CodeMonitor), value); }
        public bool ComplianceCheckSupported { set => NativeMethods.Client_SetBool(nameof(ComplianceCheckSupported), value); }
        public bool FoldersSupported { set => NativeMethods.Client_SetBool(nameof(FoldersSupported), value); }
        public bool CanDisableAVBuffering { set => NativeMethods.Client_SetBool(nameof(CanDisableAVBuffering), value); }
        public bool UsbVirtualChannelEnabled { set => NativeMethods.Client_SetBool(nameof(UsbVirtualChannelEnabled), value); }
        public bool EnableHomeSiteRedirection { get => NativeMethods.Client_GetBool(nameof(EnableHomeSiteRedirection)); set => NativeMethods.Client_SetBool(nameof(EnableHomeSiteRedirection), value); }
        public bool LoginScreenLongevityEnabled { set => NativeMethods.Client_SetBool(nameof(LoginScreenLongevityEnabled), value); }
        /// <summary>
        /// The array is passed as an object through Client_SetObject, not through the string list
        /// setter that ServersTrustedForCreds uses.
        /// </summary>
        public string[] DeniedMacAddressList { set => NativeMethods.Client_SetObject(nameof(DeniedMacAddressList), value); }
        public string LocalizedMessagePath { set => NativeMethods.Client_SetString(nameof(LocalizedMessagePath), value); }
        public string LocalizedMessageDomain { set => NativeMethods.Client_SetString(nameof(LocalizedMessageDomain), value); }
        public uint ProxyFailoverPingTimeoutSec { get => NativeMethods.Client_GetUInt(nameof(ProxyFailoverPingTimeoutSec)); set => NativeMethods.Client_SetUInt(nameof(ProxyFailoverPingTimeoutSec), value); }
        public bool AllowSyncResolutionDpiToServer { set => NativeMethods.Client_SetBool(nameof(AllowSyncResolutionDpiToServer), value); }
        public bool DisableWindowsHelloForBusinessCredentials { get => NativeMethods.Client_GetBool(nameof(DisableWindowsHelloForBusinessCredentials)); set => NativeMethods.Client_SetBool(nameof(DisableWindowsHelloForBusinessCredentials), value); }
        public bool RunCodeAsSystem { set => NativeMethods.Client_SetBool(nameof(RunCodeAsSystem), value); }
        /// <summary>
        /// ClientType is read by name through GetText, like the version strings.
        /// </summary>
        public string ClientType => GetText(nameof(ClientType));
        public bool EnforceECDH { set => NativeMethods.Client_SetBool(nameof(EnforceECDH), value); }
    }

    /// <summary>
    /// A plain holder returned by CreateElbelixAudioOutDeviceInfo; it makes no native call and
    /// keeps no link to any device.
    /// </summary>
    internal class ElbelixAudioOutDeviceInfo : IElbelixAudioOutDeviceInfo
    {
        public ElbelixAudioOutDeviceInfo(string guid, string description)
        {
            // Both values are stored as given, null included, with no check of the guid's format.
            Guid = guid;
            Description = description;
        }

        /// <summary>
        /// The properties are virtual and settable, so callers or subclasses can change them after
        /// construction.
        /// </summary>
        public virtual string Guid { get; set; }

        public virtual string Description { get; set; }
    }
}

/*
 * Describes one redirected printer as a Google.Protobuf message: byte-string names and driver
 * data, a few UTF-8 strings, integer and flag fields, two nested settings messages, and two lists
 * of capability and font records. Each optional field records whether it is present, either as a
 * non-null reference or as a bit in _hasBits0. The copy constructor, hashing, sizing, writing and
 * merging all read that presence, while Equals compares the values the getters return. Writing
 * goes WriteTo, then WriteRawMessage, then InternalWriteTo, and CalculateSize must give exactly
 * the bytes InternalWriteTo emits. Parsing goes Parser or MergeFrom(CodedInputStream), then
 * ReadRawMessage, then InternalMergeFrom, which overwrites scalars, appends list entries, merges
 * nested messages and keeps unrecognized tags.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace PrintRedir {

  /// <summary>
  /// Implementing IBufferMessage lets the library's writer and reader call InternalWriteTo and
  /// InternalMergeFrom directly; the plain WriteTo and MergeFrom(CodedInputStream) overloads only
  /// route into them.
  /// </summary>
  public sealed class PrinterInfo : pb::IMessage<PrinterInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; its factory supplies a fresh empty PrinterInfo for each parse, so
    /// parsed instances never share state.
    /// </summary>
    private static readonly pb::MessageParser<PrinterInfo> _parser = new pb::MessageParser<PrinterInfo>(() => new PrinterInfo());
    /// <summary>
    /// Stays null until InternalMergeFrom meets a tag it does not recognize or MergeFrom copies
    /// another message's unknown fields; anything kept here is written back out after the known
    /// fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the value-type fields, whose zero or false cannot signal absence: 1
    /// PrinterId, 2 IsDefaultPrinter, 4 Port, 8 EnableDrvDataQuery, 16 Cupsprintercaps, 32
    /// PrinterPlatform, 64 FeatureBitmap, 128 HostVersion, 256 IsFirstRoundPrinter, 512
    /// IsPostscriptSupported.
    /// </summary>
    private int _hasBits0;

    /// <summary>
    /// Static entry point for parsing, for example PrinterInfo.Parser.ParseFrom(bytes), which
    /// builds an empty instance and fills it through InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PrinterInfo> Parser { get { return _parser; } }

    /// <summary>
    /// Resolves this type's reflection metadata by position in the PrintRedirReflection message
    /// list, so the index must match that list's order.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every reference field null, every presence bit clear and both lists empty, so every
    /// Has* property starts out false and the message serializes to zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterInfo(PrinterInfo other) : this() {
      // The raw bits and raw fields are copied together, so a value a Clear call left behind stays
      // hidden in the copy exactly as in the source.
      _hasBits0 = other._hasBits0;
      printerName_ = other.printerName_;
      printerId_ = other.printerId_;
      defDevMode_ = other.defDevMode_;
      perUserDevMode_ = other.perUserDevMode_;
      // The list is cloned rather than shared, so adding to or removing from the copy's DevCaps
      // leaves the source's list unchanged.
      devCaps_ = other.devCaps_.Clone();
      isDefaultPrinter_ = other.isDefaultPrinter_;
      driverName_ = other.driverName_;
      processor_ = other.processor_;
      dataType_ = other.dataType_;
      ppdContent_ = other.ppdContent_;
      ip_ = other.ip_;
      port_ = other.port_;
      opt_ = other.opt_;
      vendorName_ = other.vendorName_;
      hostId_ = other.hostId_;
      fontInfo_ = other.fontInfo_.Clone();
      enableDrvDataQuery_ = other.enableDrvDataQuery_;
      cupsprintercaps_ = other.cupsprintercaps_;
      printerPlatform_ = other.printerPlatform_;
      // A null sub-message stays null, keeping it absent in the copy; a present one is replaced by
      // its Clone result, not the same reference.
      defPrinterSetting_ = other.defPrinterSetting_ != null ? other.defPrinterSetting_.Clone() : null;
      featureBitmap_ = other.featureBitmap_;
      hostVersion_ = other.hostVersion_;
      isFirstRoundPrinter_ = other.isFirstRoundPrinter_;
      queue_ = other.queue_;
      printerComment_ = other.printerComment_;
      printerLocation_ = other.printerLocation_;
      serverName_ = other.serverName_;
      printCapsXML_ = other.printCapsXML_;
      chromeClientPrinterSettings_ = other.chromeClientPrinterSettings_ != null ? other.chromeClientPrinterSettings_.Clone() : null;
      isPostscriptSupported_ = other.isPostscriptSupported_;
      // Carries over any tags kept from parsing, so a copy serializes to the same bytes as its
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterInfo Clone() {
      // Delegates to the copy constructor; the clone starts with the same presence state field for
      // field.
      return new PrinterInfo(this);
    }

    /// <summary>Field number for the "printerName" field.</summary>
    public const int PrinterNameFieldNumber = 1;
    /// <summary>
    /// Returned when printerName_ is null, so reading an unset name yields an empty ByteString
    /// instead of null.
    /// </summary>
    private readonly static pb::ByteString PrinterNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString printerName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PrinterName {
      // An unset field and one explicitly set to empty both read as empty here; only
      // HasPrinterName tells them apart.
      get { return printerName_ ?? PrinterNameDefaultValue; }
      set {
        // Null is rejected with an exception instead of being stored, because null means absent;
        // ClearPrinterName is the way to unset.
        printerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "printerName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrinterName {
      // Presence for byte and string fields is simply a non-null backing reference; no has-bit is
      // involved.
      get { return printerName_ != null; }
    }
    /// <summary>Clears the value of the "printerName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrinterName() {
      // After this, HasPrinterName is false, the getter returns empty, and the field is left out
      // of writing, sizing and hashing.
      printerName_ = null;
    }

    /// <summary>Field number for the "printerId" field.</summary>
    public const int PrinterIdFieldNumber = 2;
    /// <summary>
    /// The value PrinterId reports while bit 1 of _hasBits0 is clear.
    /// </summary>
    private readonly static int PrinterIdDefaultValue = 0;

    private int printerId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PrinterId {
      // A stale printerId_ left by ClearPrinterId is ignored because the bit check runs first.
      get { if ((_hasBits0 & 1) != 0) { return printerId_; } else { return PrinterIdDefaultValue; } }
      set {
        // Setting the bit even for 0 marks the field present, so an explicit 0 is still written
        // out as tag 16 followed by a single zero byte.
        _hasBits0 |= 1;
        printerId_ = value;
      }
    }
    /// <summary>Gets whether the "printerId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrinterId {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "printerId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrinterId() {
      // Only the bit is cleared; printerId_ keeps its old value but the getter, writer and hash no
      // longer read it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "defDevMode" field.</summary>
    public const int DefDevModeFieldNumber = 3;
    private readonly static pb::ByteString DefDevModeDefaultValue = pb::ByteString.Empty;

    private pb::ByteString defDevMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString DefDevMode {
      get { return defDevMode_ ?? DefDevModeDefaultValue; }
      set {
        defDevMode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "defDevMode" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDefDevMode {
      get { return defDevMode_ != null; }
    }
    /// <summary>Clears the value of the "defDevMode" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDefDevMode() {
      defDevMode_ = null;
    }

    /// <summary>Field number for the "perUserDevMode" field.</summary>
    public const int PerUserDevModeFieldNumber = 4;
    private readonly static pb::ByteString PerUserDevModeDefaultValue = pb::ByteString.Empty;

    private pb::ByteString perUserDevMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PerUserDevMode {
      get { return perUserDevMode_ ?? PerUserDevModeDefaultValue; }
      set {
        perUserDevMode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "perUserDevMode" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPerUserDevMode {
      get { return perUserDevMode_ != null; }
    }
    /// <summary>Clears the value of the "perUserDevMode" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPerUserDevMode() {
      perUserDevMode_ = null;
    }

    /// <summary>Field number for the "devCaps" field.</summary>
    public const int DevCapsFieldNumber = 5;
    /// <summary>
    /// Tag 42 is field 5 shifted left three bits, giving 40, plus wire type 2 for length-delimited,
    /// so each DevCaps element is written as tag, length and message bytes.
    /// </summary>
    private static readonly pb::FieldCodec<global::PrintRedir.DevCaps> _repeated_devCaps_codec
        = pb::FieldCodec.ForMessage(42, global::PrintRedir.DevCaps.Parser);
    /// <summary>
    /// Readonly and never null; a list has no Has* property, so an empty list is its absent state
    /// and is written as nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::PrintRedir.DevCaps> devCaps_ = new pbc::RepeatedField<global::PrintRedir.DevCaps>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PrintRedir.DevCaps> DevCaps {
      get { return devCaps_; }
    }

    /// <summary>Field number for the "isDefaultPrinter" field.</summary>
    public const int IsDefaultPrinterFieldNumber = 6;
    private readonly static bool IsDefaultPrinterDefaultValue = false;

    private bool isDefaultPrinter_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsDefaultPrinter {
      // Bit 2 guards this flag, so IsDefaultPrinter reads false both when unset and when set to
      // false; HasIsDefaultPrinter distinguishes the two.
      get { if ((_hasBits0 & 2) != 0) { return isDefaultPrinter_; } else { return IsDefaultPrinterDefaultValue; } }
      set {
        _hasBits0 |= 2;
        isDefaultPrinter_ = value;
      }
    }
    /// <summary>Gets whether the "isDefaultPrinter" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasIsDefaultPrinter {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "isDefaultPrinter" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearIsDefaultPrinter() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "driverName" field.</summary>
    public const int DriverNameFieldNumber = 7;
    private readonly static pb::ByteString DriverNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString driverName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString DriverName {
      // Reads empty when unset, like every other byte field here; HasDriverName is the presence
      // test.
      get { return driverName_ ?? DriverNameDefaultValue; }
      set {
        driverName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "driverName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDriverName {
      get { return driverName_ != null; }
    }
    /// <summary>Clears the value of the "driverName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDriverName() {
      driverName_ = null;
    }

    /// <summary>Field number for the "processor" field.</summary>
    public const int ProcessorFieldNumber = 8;
    private readonly static pb::ByteString ProcessorDefaultValue = pb::ByteString.Empty;

    private pb::ByteString processor_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Processor {
      get { return processor_ ?? ProcessorDefaultValue; }
      set {
        processor_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "processor" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasProcessor {
      get { return processor_ != null; }
    }
    /// <summary>Clears the value of the "processor" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearProcessor() {
      processor_ = null;
    }

    /// <summary>Field number for the "dataType" field.</summary>
    public const int DataTypeFieldNumber = 9;
    private readonly static pb::ByteString DataTypeDefaultValue = pb::ByteString.Empty;

    private pb::ByteString dataType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString DataType {
      get { return dataType_ ?? DataTypeDefaultValue; }
      set {
        dataType_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "dataType" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDataType {
      get { return dataType_ != null; }
    }
    /// <summary>Clears the value of the "dataType" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDataType() {
      dataType_ = null;
    }

    /// <summary>Field number for the "ppdContent" field.</summary>
    public const int PpdContentFieldNumber = 10;
    private readonly static pb::ByteString PpdContentDefaultValue = pb::ByteString.Empty;

    private pb::ByteString ppdContent_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PpdContent {
      get { return ppdContent_ ?? PpdContentDefaultValue; }
      set {
        ppdContent_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "ppdContent" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPpdContent {
      get { return ppdContent_ != null; }
    }
    /// <summary>Clears the value of the "ppdContent" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPpdContent() {
      ppdContent_ = null;
    }

    /// <summary>Field number for the "ip" field.</summary>
    public const int IpFieldNumber = 11;
    /// <summary>
    /// Ip is kept as raw bytes, so no text encoding is applied when it is written or read.
    /// </summary>
    private readonly static pb::ByteString IpDefaultValue = pb::ByteString.Empty;

    private pb::ByteString ip_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Ip {
      get { return ip_ ?? IpDefaultValue; }
      set {
        ip_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "ip" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasIp {
      get { return ip_ != null; }
    }
    /// <summary>Clears the value of the "ip" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearIp() {
      ip_ = null;
    }

    /// <summary>Field number for the "port" field.</summary>
    public const int PortFieldNumber = 12;
    private readonly static int PortDefaultValue = 0;

    private int port_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Port {
      // Bit 4 marks Port present; setting it to 0 still counts as present and is written.
      get { if ((_hasBits0 & 4) != 0) { return port_; } else { return PortDefaultValue; } }
      set {
        _hasBits0 |= 4;
        port_ = value;
      }
    }
    /// <summary>Gets whether the "port" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPort {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "port" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPort() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "opt" field.</summary>
    public const int OptFieldNumber = 13;
    /// <summary>
    /// Opt is a real string, not a ByteString, so its default is the empty string and it travels as
    /// UTF-8 text.
    /// </summary>
    private readonly static string OptDefaultValue = "";

    private string opt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Opt {
      get { return opt_ ?? OptDefaultValue; }
      set {
        // Same null rule as the byte fields: assign a string or call ClearOpt.
        opt_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "opt" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasOpt {
      get { return opt_ != null; }
    }
    /// <summary>Clears the value of the "opt" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearOpt() {
      opt_ = null;
    }

    /// <summary>Field number for the "vendorName" field.</summary>
    public const int VendorNameFieldNumber = 14;
    private readonly static pb::ByteString VendorNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString vendorName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString VendorName {
      get { return vendorName_ ?? VendorNameDefaultValue; }
      set {
        vendorName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "vendorName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasVendorName {
      get { return vendorName_ != null; }
    }
    /// <summary>Clears the value of the "vendorName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearVendorName() {
      vendorName_ = null;
    }

    /// <summary>Field number for the "hostId" field.</summary>
    public const int HostIdFieldNumber = 15;
    /// <summary>
    /// HostId is a string like Opt, so InternalWriteTo uses WriteString and InternalMergeFrom uses
    /// ReadString for it.
    /// </summary>
    private readonly static string HostIdDefaultValue = "";

    private string hostId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string HostId {
      get { return hostId_ ?? HostIdDefaultValue; }
      set {
        hostId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "hostId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasHostId {
      get { return hostId_ != null; }
    }
    /// <summary>Clears the value of the "hostId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearHostId() {
      hostId_ = null;
    }

    /// <summary>Field number for the "fontInfo" field.</summary>
    public const int FontInfoFieldNumber = 16;
    /// <summary>
    /// Tag 130 is field 16 shifted left three bits, giving 128, plus wire type 2; at 128 or above a
    /// tag takes two varint bytes on the wire.
    /// </summary>
    private static readonly pb::FieldCodec<global::PrintRedir.FontInfo> _repeated_fontInfo_codec
        = pb::FieldCodec.ForMessage(130, global::PrintRedir.FontInfo.Parser);
    /// <summary>
    /// Like devCaps_, this list is never null and has no presence flag; MergeFrom and parsing only
    /// ever append to it.
    /// </summary>
    private readonly pbc::RepeatedField<global::PrintRedir.FontInfo> fontInfo_ = new pbc::RepeatedField<global::PrintRedir.FontInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PrintRedir.FontInfo> FontInfo {
      get { return fontInfo_; }
    }

    /// <summary>Field number for the "enableDrvDataQuery" field.</summary>
    public const int EnableDrvDataQueryFieldNumber = 17;
    private readonly static bool EnableDrvDataQueryDefaultValue = false;

    private bool enableDrvDataQuery_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableDrvDataQuery {
      // Bit 8 guards this flag; the pattern is the same as the other bool fields, each with its
      // own bit.
      get { if ((_hasBits0 & 8) != 0) { return enableDrvDataQuery_; } else { return EnableDrvDataQueryDefaultValue; } }
      set {
        _hasBits0 |= 8;
        enableDrvDataQuery_ = value;
      }
    }
    /// <summary>Gets whether the "enableDrvDataQuery" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasEnableDrvDataQuery {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "enableDrvDataQuery" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearEnableDrvDataQuery() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "cupsprintercaps" field.</summary>
    public const int CupsprintercapsFieldNumber = 18;
    private readonly static int CupsprintercapsDefaultValue = 0;

    private int cupsprintercaps_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Cupsprintercaps {
      // Bit 16 guards Cupsprintercaps; without it the getter reports 0.
      get { if ((_hasBits0 & 16) != 0) { return cupsprintercaps_; } else { return CupsprintercapsDefaultValue; } }
      set {
        _hasBits0 |= 16;
        cupsprintercaps_ = value;
      }
    }
    /// <summary>Gets whether the "cupsprintercaps" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCupsprintercaps {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "cupsprintercaps" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCupsprintercaps() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "printerPlatform" field.</summary>
    public const int PrinterPlatformFieldNumber = 19;
    private readonly static int PrinterPlatformDefaultValue = 0;

    private int printerPlatform_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PrinterPlatform {
      // Bit 32 guards PrinterPlatform.
      get { if ((_hasBits0 & 32) != 0) { return printerPlatform_; } else { return PrinterPlatformDefaultValue; } }
      set {
        _hasBits0 |= 32;
        printerPlatform_ = value;
      }
    }
    /// <summary>Gets whether the "printerPlatform" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrinterPlatform {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "printerPlatform" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrinterPlatform() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "defPrinterSetting" field.</summary>
    public const int DefPrinterSettingFieldNumber = 20;
    /// <summary>
    /// Sub-message fields use the null reference alone for presence and take no bit in _hasBits0.
    /// </summary>
    private global::PrintRedir.PrinterSetting defPrinterSetting_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.PrinterSetting DefPrinterSetting {
      get { return defPrinterSetting_; }
      set {
        // Unlike the byte and string setters there is no null check, so assigning null is how this
        // field is cleared.
        defPrinterSetting_ = value;
      }
    }

    /// <summary>Field number for the "featureBitmap" field.</summary>
    public const int FeatureBitmapFieldNumber = 21;
    private readonly static ulong FeatureBitmapDefaultValue = 0UL;

    private ulong featureBitmap_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ulong FeatureBitmap {
      // Bit 64 guards the 64-bit FeatureBitmap; on the wire it is an unsigned varint of 1 to 10
      // bytes.
      get { if ((_hasBits0 & 64) != 0) { return featureBitmap_; } else { return FeatureBitmapDefaultValue; } }
      set {
        _hasBits0 |= 64;
        featureBitmap_ = value;
      }
    }
    /// <summary>Gets whether the "featureBitmap" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasFeatureBitmap {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "featureBitmap" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearFeatureBitmap() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "hostVersion" field.</summary>
    public const int HostVersionFieldNumber = 22;
    private readonly static uint HostVersionDefaultValue = 0;

    private uint hostVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint HostVersion {
      // Bit 128 guards HostVersion, written as an unsigned varint of 1 to 5 bytes.
      get { if ((_hasBits0 & 128) != 0) { return hostVersion_; } else { return HostVersionDefaultValue; } }
      set {
        _hasBits0 |= 128;
        hostVersion_ = value;
      }
    }
    /// <summary>Gets whether the "hostVersion" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasHostVersion {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the "hostVersion" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearHostVersion() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "isFirstRoundPrinter" field.</summary>
    public const int IsFirstRoundPrinterFieldNumber = 23;
    private readonly static bool IsFirstRoundPrinterDefaultValue = false;

    private bool isFirstRoundPrinter_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsFirstRoundPrinter {
      // Bit 256 guards IsFirstRoundPrinter.
      get { if ((_hasBits0 & 256) != 0) { return isFirstRoundPrinter_; } else { return IsFirstRoundPrinterDefaultValue; } }
      set {
        _hasBits0 |= 256;
        isFirstRoundPrinter_ = value;
      }
    }
    /// <summary>Gets whether the "isFirstRoundPrinter" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasIsFirstRoundPrinter {
      get { return (_hasBits0 & 256) != 0; }
    }
    /// <summary>Clears the value of the "isFirstRoundPrinter" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearIsFirstRoundPrinter() {
      _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "queue" field.</summary>
    public const int QueueFieldNumber = 24;
    private readonly static pb::ByteString QueueDefaultValue = pb::ByteString.Empty;

    private pb::ByteString queue_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Queue {
      // Like the other byte fields, Queue reads empty when unset and needs HasQueue to detect
      // presence.
      get { return queue_ ?? QueueDefaultValue; }
      set {
        queue_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "queue" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasQueue {
      get { return queue_ != null; }
    }
    /// <summary>Clears the value of the "queue" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearQueue() {
      queue_ = null;
    }

    /// <summary>Field number for the "printerComment" field.</summary>
    public const int PrinterCommentFieldNumber = 25;
    private readonly static pb::ByteString PrinterCommentDefaultValue = pb::ByteString.Empty;

    private pb::ByteString printerComment_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PrinterComment {
      get { return printerComment_ ?? PrinterCommentDefaultValue; }
      set {
        printerComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "printerComment" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrinterComment {
      get { return printerComment_ != null; }
    }
    /// <summary>Clears the value of the "printerComment" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrinterComment() {
      printerComment_ = null;
    }

    /// <summary>Field number for the "printerLocation" field.</summary>
    public const int PrinterLocationFieldNumber = 26;
    private readonly static pb::ByteString PrinterLocationDefaultValue = pb::ByteString.Empty;

    private pb::ByteString printerLocation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PrinterLocation {
      get { return printerLocation_ ?? PrinterLocationDefaultValue; }
      set {
        printerLocation_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "printerLocation" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrinterLocation {
      get { return printerLocation_ != null; }
    }
    /// <summary>Clears the value of the "printerLocation" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrinterLocation() {
      printerLocation_ = null;
    }

    /// <summary>Field number for the "serverName" field.</summary>
    public const int ServerNameFieldNumber = 27;
    private readonly static pb::ByteString ServerNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString serverName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ServerName {
      get { return serverName_ ?? ServerNameDefaultValue; }
      set {
        serverName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "serverName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasServerName {
      get { return serverName_ != null; }
    }
    /// <summary>Clears the value of the "serverName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearServerName() {
      serverName_ = null;
    }

    /// <summary>Field number for the "printCapsXML" field.</summary>
    public const int PrintCapsXMLFieldNumber = 28;
    private readonly static pb::ByteString PrintCapsXMLDefaultValue = pb::ByteString.Empty;

    /// <summary>
    /// PrintCapsXML is held as raw bytes, not a string, so no text decoding happens while parsing.
    /// </summary>
    private pb::ByteString printCapsXML_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PrintCapsXML {
      get { return printCapsXML_ ?? PrintCapsXMLDefaultValue; }
      set {
        printCapsXML_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "printCapsXML" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPrintCapsXML {
      get { return printCapsXML_ != null; }
    }
    /// <summary>Clears the value of the "printCapsXML" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPrintCapsXML() {
      printCapsXML_ = null;
    }

    /// <summary>Field number for the "chromeClientPrinterSettings" field.</summary>
    public const int ChromeClientPrinterSettingsFieldNumber = 29;
    /// <summary>
    /// The second sub-message field; as with defPrinterSetting_, null means absent.
    /// </summary>
    private global::PrintRedir.ChromeClientPrinterSettings chromeClientPrinterSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.ChromeClientPrinterSettings ChromeClientPrinterSettings {
      get { return chromeClientPrinterSettings_; }
      set {
        // Null is accepted here as well, and it removes the field from Equals, hashing and output.
        chromeClientPrinterSettings_ = value;
      }
    }

    /// <summary>Field number for the "isPostscriptSupported" field.</summary>
    public const int IsPostscriptSupportedFieldNumber = 30;
    private readonly static bool IsPostscriptSupportedDefaultValue = false;

    private bool isPostscriptSupported_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsPostscriptSupported {
      // Bit 512 is the highest bit in use, so ten of _hasBits0's 32 bits are taken.
      get { if ((_hasBits0 & 512) != 0) { return isPostscriptSupported_; } else { return IsPostscriptSupportedDefaultValue; } }
      set {
        _hasBits0 |= 512;
        isPostscriptSupported_ = value;
      }
    }
    /// <summary>Gets whether the "isPostscriptSupported" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasIsPostscriptSupported {
      get { return (_hasBits0 & 512) != 0; }
    }
    /// <summary>Clears the value of the "isPostscriptSupported" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearIsPostscriptSupported() {
      _hasBits0 &= ~512;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A non-PrinterInfo argument becomes null through the as-cast and so compares unequal.
      return Equals(other as PrinterInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PrinterInfo other) {
      // Null is never equal; the reference check that follows is a shortcut that skips the field
      // comparisons.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Scalars are compared through their getters, so an unset field equals one explicitly set to
      // its default; for example, unset PrinterId and PrinterId set to 0 both compare as 0.
      if (!object.Equals(PrinterName, other.PrinterName)) return false;
      if (PrinterId != other.PrinterId) return false;
      if (!object.Equals(DefDevMode, other.DefDevMode)) return false;
      if (!object.Equals(PerUserDevMode, other.PerUserDevMode)) return false;
      // RepeatedField equality compares counts and then elements in order, so the same DevCaps in
      // a different order is unequal.
      if(!devCaps_.Equals(other.devCaps_)) return false;
      if (IsDefaultPrinter != other.IsDefaultPrinter) return false;
      if (!object.Equals(DriverName, other.DriverName)) return false;
      if (!object.Equals(Processor, other.Processor)) return false;
      if (!object.Equals(DataType, other.DataType)) return false;
      if (!object.Equals(PpdContent, other.PpdContent)) return false;
      if (!object.Equals(Ip, other.Ip)) return false;
      if (Port != other.Port) return false;
      if (!object.Equals(Opt, other.Opt)) return false;
      if (!object.Equals(VendorName, other.VendorName)) return false;
      if (!object.Equals(HostId, other.HostId)) return false;
      if(!fontInfo_.Equals(other.fontInfo_)) return false;
      if (EnableDrvDataQuery != other.EnableDrvDataQuery) return false;
      if (Cupsprintercaps != other.Cupsprintercaps) return false;
      if (PrinterPlatform != other.PrinterPlatform) return false;
      // Sub-messages are compared by reference presence as well as content: null against null is
      // equal, but null against an empty PrinterSetting is not.
      if (!object.Equals(DefPrinterSetting, other.DefPrinterSetting)) return false;
      if (FeatureBitmap != other.FeatureBitmap) return false;
      if (HostVersion != other.HostVersion) return false;
      if (IsFirstRoundPrinter != other.IsFirstRoundPrinter) return false;
      if (!object.Equals(Queue, other.Queue)) return false;
      if (!object.Equals(PrinterComment, other.PrinterComment)) return false;
      if (!object.Equals(PrinterLocation, other.PrinterLocation)) return false;
      if (!object.Equals(ServerName, other.ServerName)) return false;
      if (!object.Equals(PrintCapsXML, other.PrintCapsXML)) return false;
      if (!object.Equals(ChromeClientPrinterSettings, other.ChromeClientPrinterSettings)) return false;
      if (IsPostscriptSupported != other.IsPostscriptSupported) return false;
      // The static object.Equals treats two null unknown-field sets as equal, so two messages
      // without stray tags match here.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Present fields are folded in with XOR, so the order of these lines does not affect the
      // result.
      int hash = 1;
      if (HasPrinterName) hash ^= PrinterName.GetHashCode();
      if (HasPrinterId) hash ^= PrinterId.GetHashCode();
      if (HasDefDevMode) hash ^= DefDevMode.GetHashCode();
      if (HasPerUserDevMode) hash ^= PerUserDevMode.GetHashCode();
      // Lists are always mixed in, even when empty, because they carry no presence flag.
      hash ^= devCaps_.GetHashCode();
      if (HasIsDefaultPrinter) hash ^= IsDefaultPrinter.GetHashCode();
      if (HasDriverName) hash ^= DriverName.GetHashCode();
      if (HasProcessor) hash ^= Processor.GetHashCode();
      if (HasDataType) hash ^= DataType.GetHashCode();
      if (HasPpdContent) hash ^= PpdContent.GetHashCode();
      if (HasIp) hash ^= Ip.GetHashCode();
      if (HasPort) hash ^= Port.GetHashCode();
      if (HasOpt) hash ^= Opt.GetHashCode();
      if (HasVendorName) hash ^= VendorName.GetHashCode();
      if (HasHostId) hash ^= HostId.GetHashCode();
      hash ^= fontInfo_.GetHashCode();
      if (HasEnableDrvDataQuery) hash ^= EnableDrvDataQuery.GetHashCode();
      if (HasCupsprintercaps) hash ^= Cupsprintercaps.GetHashCode();
      if (HasPrinterPlatform) hash ^= PrinterPlatform.GetHashCode();
      // Sub-messages contribute only when non-null, matching their null-is-absent rule.
      if (defPrinterSetting_ != null) hash ^= DefPrinterSetting.GetHashCode();
      if (HasFeatureBitmap) hash ^= FeatureBitmap.GetHashCode();
      if (HasHostVersion) hash ^= HostVersion.GetHashCode();
      if (HasIsFirstRoundPrinter) hash ^= IsFirstRoundPrinter.GetHashCode();
      if (HasQueue) hash ^= Queue.GetHashCode();
      if (HasPrinterComment) hash ^= PrinterComment.GetHashCode();
      if (HasPrinterLocation) hash ^= PrinterLocation.GetHashCode();
      if (HasServerName) hash ^= ServerName.GetHashCode();
      if (HasPrintCapsXML) hash ^= PrintCapsXML.GetHashCode();
      if (chromeClientPrinterSettings_ != null) hash ^= ChromeClientPrinterSettings.GetHashCode();
      if (HasIsPostscriptSupported) hash ^= IsPostscriptSupported.GetHashCode();
      // Kept unknown tags also affect the hash, matching their part in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces JSON text through the library's diagnostic formatter, meant for logs and
      // debugging views rather than for parsing back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library, which calls InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are emitted in field-number order and only when present; tag 10 is field 1 shifted
      // left three bits, giving 8, plus wire type 2.
      if (HasPrinterName) {
        output.WriteRawTag(10);
        output.WriteBytes(PrinterName);
      }
      if (HasPrinterId) {
        // Tag 16 is field 2 with wire type 0 (varint) and carries no length prefix.
        output.WriteRawTag(16);
        output.WriteInt32(PrinterId);
      }
      if (HasDefDevMode) {
        output.WriteRawTag(26);
        output.WriteBytes(DefDevMode);
      }
      if (HasPerUserDevMode) {
        output.WriteRawTag(34);
        output.WriteBytes(PerUserDevMode);
      }
      // Writes tag 42 and a length-prefixed body for each DevCaps entry in list order; an empty
      // list writes nothing.
      devCaps_.WriteTo(ref output, _repeated_devCaps_codec);
      if (HasIsDefaultPrinter) {
        output.WriteRawTag(48);
        // A bool is one varint byte, 0 or 1, after tag 48, which is field 6 with wire type 0.
        output.WriteBool(IsDefaultPrinter);
      }
      if (HasDriverName) {
        output.WriteRawTag(58);
        output.WriteBytes(DriverName);
      }
      if (HasProcessor) {
        output.WriteRawTag(66);
        output.WriteBytes(Processor);
      }
      if (HasDataType) {
        output.WriteRawTag(74);
        output.WriteBytes(DataType);
      }
      if (HasPpdContent) {
        output.WriteRawTag(82);
        output.WriteBytes(PpdContent);
      }
      if (HasIp) {
        output.WriteRawTag(90);
        output.WriteBytes(Ip);
      }
      if (HasPort) {
        output.WriteRawTag(96);
        output.WriteInt32(Port);
      }
      if (HasOpt) {
        output.WriteRawTag(106);
        // Written as a length prefix followed by UTF-8 bytes, unlike the raw byte fields around
        // it.
        output.WriteString(Opt);
      }
      if (HasVendorName) {
        output.WriteRawTag(114);
        output.WriteBytes(VendorName);
      }
      if (HasHostId) {
        output.WriteRawTag(122);
        output.WriteString(HostId);
      }
      // Each FontInfo entry is emitted with the two-byte tag 130, 1.
      fontInfo_.WriteTo(ref output, _repeated_fontInfo_codec);
      if (HasEnableDrvDataQuery) {
        // The bytes 136 and 1 are the varint for 136: the low seven bits give 8, and the 1 adds
        // 128; 136 is field 17 shifted left three bits with wire type 0.
        output.WriteRawTag(136, 1);
        output.WriteBool(EnableDrvDataQuery);
      }
      if (HasCupsprintercaps) {
        output.WriteRawTag(144, 1);
        output.WriteInt32(Cupsprintercaps);
      }
      if (HasPrinterPlatform) {
        output.WriteRawTag(152, 1);
        output.WriteInt32(PrinterPlatform);
      }
      if(defPrinterSetting_ != null) {
        // Tag bytes 162, 1 decode to 162, which is field 20 with wire type 2, followed by the
        // sub-message's length and bytes.
        output.WriteRawTag(162, 1);
        output.WriteMessage(DefPrinterSetting);
      }
      if (HasFeatureBitmap) {
        output.WriteRawTag(168, 1);
        // Written as an unsigned varint, so large bitmaps take more bytes; a value with its top
        // bit set takes 10.
        output.WriteUInt64(FeatureBitmap);
      }
      if (HasHostVersion) {
        output.WriteRawTag(176, 1);
        output.WriteUInt32(HostVersion);
      }
      if (HasIsFirstRoundPrinter) {
        output.WriteRawTag(184, 1);
        output.WriteBool(IsFirstRoundPrinter);
      }
      if (HasQueue) {
        output.WriteRawTag(194, 1);
        output.WriteBytes(Queue);
      }
      if (HasPrinterComment) {
        output.WriteRawTag(202, 1);
        output.WriteBytes(PrinterComment);
      }
      if (HasPrinterLocation) {
        output.WriteRawTag(210, 1);
        output.WriteBytes(PrinterLocation);
      }
      if (HasServerName) {
        output.WriteRawTag(218, 1);
        output.WriteBytes(ServerName);
      }
      if (HasPrintCapsXML) {
        output.WriteRawTag(226, 1);
        output.WriteBytes(PrintCapsXML);
      }
      if(chromeClientPrinterSettings_ != null) {
        output.WriteRawTag(234, 1);
        output.WriteMessage(ChromeClientPrinterSettings);
      }
      if (HasIsPostscriptSupported) {
        output.WriteRawTag(240, 1);
        output.WriteBool(IsPostscriptSupported);
      }
      // Unknown tags go last, after all known fields, in the order they were kept.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must count exactly what InternalWriteTo emits; a nested PrinterInfo's length prefix comes
      // from this value, so a mismatch would corrupt the outer message.
      int size = 0;
      if (HasPrinterName) {
        // One tag byte plus the length-prefixed bytes; a 5-byte name gives 1 + (1 + 5) = 7.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(PrinterName);
      }
      if (HasPrinterId) {
        // ComputeInt32Size gives 10 for any negative value, because negative int32 values are
        // written sign-extended to 64 bits.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PrinterId);
      }
      if (HasDefDevMode) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(DefDevMode);
      }
      if (HasPerUserDevMode) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(PerUserDevMode);
      }
      size += devCaps_.CalculateSize(_repeated_devCaps_codec);
      if (HasIsDefaultPrinter) {
        // One tag byte plus one value byte, since a bool's varint is always a single byte.
        size += 1 + 1;
      }
      if (HasDriverName) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(DriverName);
      }
      if (HasProcessor) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Processor);
      }
      if (HasDataType) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(DataType);
      }
      if (HasPpdContent) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(PpdContent);
      }
      if (HasIp) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Ip);
      }
      if (HasPort) {
        // Example: Port 300 encodes as the two varint bytes 172 and 2, so this adds 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Port);
      }
      if (HasOpt) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Opt);
      }
      if (HasVendorName) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(VendorName);
      }
      if (HasHostId) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(HostId);
      }
      size += fontInfo_.CalculateSize(_repeated_fontInfo_codec);
      if (HasEnableDrvDataQuery) {
        // Fields 16 and up need a two-byte tag, so a bool from here on costs 2 + 1 = 3 bytes.
        size += 2 + 1;
      }
      if (HasCupsprintercaps) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Cupsprintercaps);
      }
      if (HasPrinterPlatform) {
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(PrinterPlatform);
      }
      if (defPrinterSetting_ != null) {
        // ComputeMessageSize already includes the sub-message's own length prefix; the 2 covers
        // the tag 162, 1.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(DefPrinterSetting);
      }
      if (HasFeatureBitmap) {
        // A FeatureBitmap of 1 adds 2 + 1 = 3 bytes; one with its top bit set adds 2 + 10 = 12.
        size += 2 + pb::CodedOutputStream.ComputeUInt64Size(FeatureBitmap);
      }
      if (HasHostVersion) {
        size += 2 + pb::CodedOutputStream.ComputeUInt32Size(HostVersion);
      }
      if (HasIsFirstRoundPrinter) {
        size += 2 + 1;
      }
      if (HasQueue) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(Queue);
      }
      if (HasPrinterComment) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(PrinterComment);
      }
      if (HasPrinterLocation) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(PrinterLocation);
      }
      if (HasServerName) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(ServerName);
      }
      if (HasPrintCapsXML) {
        size += 2 + pb::CodedOutputStream.ComputeBytesSize(PrintCapsXML);
      }
      if (chromeClientPrinterSettings_ != null) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ChromeClientPrinterSettings);
      }
      if (HasIsPostscriptSupported) {
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        // Kept unknown tags are counted at their stored encoded size, matching the bytes
        // InternalWriteTo writes.
        size += _unknownFields.CalculateSize();
      }
      // Zero when nothing is present and both lists are empty.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PrinterInfo other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      if (other.HasPrinterName) {
        // Only fields present in other overwrite this one; fields unset in other keep their
        // current values here, and ByteString values are shared because they are immutable.
        PrinterName = other.PrinterName;
      }
      if (other.HasPrinterId) {
        PrinterId = other.PrinterId;
      }
      if (other.HasDefDevMode) {
        DefDevMode = other.DefDevMode;
      }
      if (other.HasPerUserDevMode) {
        PerUserDevMode = other.PerUserDevMode;
      }
      // Lists are appended, not replaced: merging a source with two DevCaps into a target with
      // three leaves five.
      devCaps_.Add(other.devCaps_);
      if (other.HasIsDefaultPrinter) {
        IsDefaultPrinter = other.IsDefaultPrinter;
      }
      if (other.HasDriverName) {
        DriverName = other.DriverName;
      }
      if (other.HasProcessor) {
        Processor = other.Processor;
      }
      if (other.HasDataType) {
        DataType = other.DataType;
      }
      if (other.HasPpdContent) {
        PpdContent = other.PpdContent;
      }
      if (other.HasIp) {
        Ip = other.Ip;
      }
      if (other.HasPort) {
        Port = other.Port;
      }
      if (other.HasOpt) {
        Opt = other.Opt;
      }
      if (other.HasVendorName) {
        VendorName = other.VendorName;
      }
      if (other.HasHostId) {
        HostId = other.HostId;
      }
      // FontInfo entries are appended in the same way, after any already present.
      fontInfo_.Add(other.fontInfo_);
      if (other.HasEnableDrvDataQuery) {
        EnableDrvDataQuery = other.EnableDrvDataQuery;
      }
      if (other.HasCupsprintercaps) {
        Cupsprintercaps = other.Cupsprintercaps;
      }
      if (other.HasPrinterPlatform) {
        PrinterPlatform = other.PrinterPlatform;
      }
      // A present sub-message is merged field by field into this one, created empty first if
      // needed, so its fields unset in other keep their values here.
      if (other.defPrinterSetting_ != null) {
        if (defPrinterSetting_ == null) {
          DefPrinterSetting = new global::PrintRedir.PrinterSetting();
        }
        DefPrinterSetting.MergeFrom(other.DefPrinterSetting);
      }
      if (other.HasFeatureBitmap) {
        FeatureBitmap = other.FeatureBitmap;
      }
      if (other.HasHostVersion) {
        HostVersion = other.HostVersion;
      }
      if (other.HasIsFirstRoundPrinter) {
        IsFirstRoundPrinter = other.IsFirstRoundPrinter;
      }
      if (other.HasQueue) {
        Queue = other.Queue;
      }
      if (other.HasPrinterComment) {
        PrinterComment = other.PrinterComment;
      }
      if (other.HasPrinterLocation) {
        PrinterLocation = other.PrinterLocation;
      }
      if (other.HasServerName) {
        ServerName = other.ServerName;
      }
      if (other.HasPrintCapsXML) {
        PrintCapsXML = other.PrintCapsXML;
      }
      // Handled the same way as DefPrinterSetting: create if null, then merge recursively.
      if (other.chromeClientPrinterSettings_ != null) {
        if (chromeClientPrinterSettings_ == null) {
          ChromeClientPrinterSettings = new global::PrintRedir.ChromeClientPrinterSettings();
        }
        ChromeClientPrinterSettings.MergeFrom(other.ChromeClientPrinterSettings);
      }
      if (other.HasIsPostscriptSupported) {
        IsPostscriptSupported = other.IsPostscriptSupported;
      }
      // Unknown tags from both messages are combined, so none of them is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the library, which calls InternalMergeFrom; values already in this instance
      // are merged with the input, not reset.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any unrecognized tag, including a known field number arriving with an unexpected
            // wire type, is kept in _unknownFields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Each case matches the full tag, field number and wire type together; a repeated scalar
          // tag simply overwrites, so the last occurrence wins.
          case 10: {
            PrinterName = input.ReadBytes();
            break;
          }
          case 16: {
            PrinterId = input.ReadInt32();
            break;
          }
          case 26: {
            DefDevMode = input.ReadBytes();
            break;
          }
          case 34: {
            PerUserDevMode = input.ReadBytes();
            break;
          }
          case 42: {
            // Each occurrence of tag 42 appends one DevCaps entry, so entries accumulate across
            // the stream and onto any already in the list.
            devCaps_.AddEntriesFrom(ref input, _repeated_devCaps_codec);
            break;
          }
          case 48: {
            IsDefaultPrinter = input.ReadBool();
            break;
          }
          case 58: {
            DriverName = input.ReadBytes();
            break;
          }
          case 66: {
            Processor = input.ReadBytes();
            break;
          }
          case 74: {
            DataType = input.ReadBytes();
            break;
          }
          case 82: {
            PpdContent = input.ReadBytes();
            break;
          }
          case 90: {
            Ip = input.ReadBytes();
            break;
          }
          case 96: {
            Port = input.ReadInt32();
            break;
          }
          case 106: {
            Opt = input.ReadString();
            break;
          }
          case 114: {
            VendorName = input.ReadBytes();
            break;
          }
          case 122: {
            HostId = input.ReadString();
            break;
          }
          // 130 is the decoded value of the two-byte tag 130, 1; ReadTag returns whole tag values,
          // so multi-byte tags match as single numbers.
          case 130: {
            fontInfo_.AddEntriesFrom(ref input, _repeated_fontInfo_codec);
            break;
          }
          // Matches the value 136 that the bytes 136, 1 decode to, as written by InternalWriteTo.
          case 136: {
            EnableDrvDataQuery = input.ReadBool();
            break;
          }
          case 144: {
            Cupsprintercaps = input.ReadInt32();
            break;
          }
          case 152: {
            PrinterPlatform = input.ReadInt32();
            break;
          }
          case 162: {
            // A second occurrence of field 20 in the stream is merged into the existing
            // PrinterSetting rather than replacing it.
            if (defPrinterSetting_ == null) {
              DefPrinterSetting = new global::PrintRedir.PrinterSetting();
            }
            // ReadMessage reads the length prefix and parses only that many bytes into the
            // sub-message.
            input.ReadMessage(DefPrinterSetting);
            break;
          }
          case 168: {
            FeatureBitmap = input.ReadUInt64();
            break;
          }
          case 176: {
            HostVersion = input.ReadUInt32();
            break;
          }
          case 184: {
            IsFirstRoundPrinter = input.ReadBool();
            break;
          }
          case 194: {
            Queue = input.ReadBytes();
            break;
          }
          case 202: {
            PrinterComment = input.ReadBytes();
            break;
          }
          case 210: {
            PrinterLocation = input.ReadBytes();
            break;
          }
          case 218: {
            ServerName = input.ReadBytes();
            break;
          }
          case 226: {
            PrintCapsXML = input.ReadBytes();
            break;
          }
          // Repeated occurrences of field 29 merge into one ChromeClientPrinterSettings instance,
          // like field 20 above.
          case 234: {
            if (chromeClientPrinterSettings_ == null) {
              ChromeClientPrinterSettings = new global::PrintRedir.ChromeClientPrinterSettings();
            }
            input.ReadMessage(ChromeClientPrinterSettings);
            break;
          }
          // Tag 240 is field 30 shifted left three bits with wire type 0; it is the highest field
          // number this switch knows.
          case 240: {
            IsPostscriptSupported = input.ReadBool();
            break;
          }
        }
      }
    }

  }
}

#endregion Designer generated code

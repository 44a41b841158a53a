/*
 * Holds one print job's settings as a protocol buffer message and converts it to and from the
 * binary wire format. Each numeric, enum and bool field records whether it is present in one bit
 * of _hasBits0. Each string field counts as present when its backing field is non-null. Every
 * getter, Has property, Clear method, hash, size count and writer checks presence this way.
 * Parsing goes through Parser or MergeFrom(CodedInputStream), which reach InternalMergeFrom;
 * writing goes through WriteTo, which reaches InternalWriteTo, and CalculateSize must count
 * exactly what InternalWriteTo emits. Tags the parser does not handle are kept in _unknownFields
 * and written back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace PrintRedir {

  /// <summary>
  ///Represents pdf file and meta info
  /// </summary>
  public sealed class PDFMeta : pb::IMessage<PDFMeta>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; each parse asks the factory for a fresh empty PDFMeta and fills it,
    /// so parsed results share no state.
    /// </summary>
    private static readonly pb::MessageParser<PDFMeta> _parser = new pb::MessageParser<PDFMeta>(() => new PDFMeta());
    /// <summary>
    /// Collects fields whose tags InternalMergeFrom does not handle; it stays null until one is
    /// met, so every use below either checks for null or passes it to an UnknownFieldSet helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits for the eleven non-string fields: 1 PrinterId, 2 FileSize, 4 Copies, 8
    /// Orientation, 16 Color, 32 Duplex, 64 PaperWidth, 128 PaperHeight, 256 XRes, 512 YRes, 1024
    /// Collate; another field of this kind would take the next free bit, 2048.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PDFMeta> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Picks the message by its position in the reflection descriptor's list of message types, so
      // the index has to stay in step with the order of messages there.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// All backing fields start at zero or null and _hasBits0 at 0, so every field begins absent.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PDFMeta() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PDFMeta(PDFMeta other) : this() {
      // Copying the bits keeps presence identical, so a field cleared in other stays absent here
      // even though its hidden backing value is copied too.
      _hasBits0 = other._hasBits0;
      printerId_ = other.printerId_;
      paperName_ = other.paperName_;
      userName_ = other.userName_;
      docName_ = other.docName_;
      fileSize_ = other.fileSize_;
      copies_ = other.copies_;
      orientation_ = other.orientation_;
      color_ = other.color_;
      duplex_ = other.duplex_;
      paperWidth_ = other.paperWidth_;
      paperHeight_ = other.paperHeight_;
      xRes_ = other.xRes_;
      yRes_ = other.yRes_;
      collate_ = other.collate_;
      // Strings above are assigned by reference; .NET strings cannot change, so later edits to
      // either message cannot reach the other through them.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PDFMeta Clone() {
      // Delegates to the copy constructor, so Clone() and new PDFMeta(x) give the same result.
      return new PDFMeta(this);
    }

    /// <summary>Field number for the "printerId" field.</summary>
    public const int PrinterIdFieldNumber = 1;
    /// <summary>
    /// Returned by PrinterId whenever bit 1 is clear, so an unset printer and one explicitly set to
    /// 0 read the same; only HasPrinterId tells them apart.
    /// </summary>
    private readonly static int PrinterIdDefaultValue = 0;

    private int printerId_;
    /// <summary>
    ///Printer ID used for the print           
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PrinterId {
      get { if ((_hasBits0 & 1) != 0) { return printerId_; } else { return PrinterIdDefaultValue; } }
      set {
        // Any assignment, even of 0, marks the field present, so it will be written to the wire.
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
      // Only the bit is cleared; printerId_ keeps its old value, but the getter hides it and
      // WriteTo, CalculateSize and GetHashCode skip it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "paperName" field.</summary>
    public const int PaperNameFieldNumber = 2;
    /// <summary>
    /// Returned for a null backing field, so PaperName never returns null.
    /// </summary>
    private readonly static string PaperNameDefaultValue = "";

    private string paperName_;
    /// <summary>
    ///paper size name
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string PaperName {
      get { return paperName_ ?? PaperNameDefaultValue; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so unsetting must go through
        // ClearPaperName; an empty string still counts as present and is written as a zero-length
        // string.
        paperName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the paperName field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPaperName {
      // String presence is this null test, not a bit in _hasBits0.
      get { return paperName_ != null; }
    }
    /// <summary>Clears the value of the paperName field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPaperName() {
      paperName_ = null;
    }

    /// <summary>Field number for the "userName" field.</summary>
    public const int UserNameFieldNumber = 3;
    private readonly static string UserNameDefaultValue = "";

    private string userName_;
    /// <summary>
    ///Name of user who print off
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string UserName {
      get { return userName_ ?? UserNameDefaultValue; }
      set {
        // Same null rule as PaperName; use ClearUserName to unset.
        userName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the userName field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasUserName {
      get { return userName_ != null; }
    }
    /// <summary>Clears the value of the userName field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearUserName() {
      userName_ = null;
    }

    /// <summary>Field number for the "docName" field.</summary>
    public const int DocNameFieldNumber = 4;
    private readonly static string DocNameDefaultValue = "";

    private string docName_;
    /// <summary>
    ///Name of the doc
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DocName {
      get { return docName_ ?? DocNameDefaultValue; }
      set {
        // Same null rule as PaperName; use ClearDocName to unset.
        docName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the docName field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDocName {
      get { return docName_ != null; }
    }
    /// <summary>Clears the value of the docName field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDocName() {
      docName_ = null;
    }

    /// <summary>Field number for the "fileSize" field.</summary>
    public const int FileSizeFieldNumber = 5;
    private readonly static int FileSizeDefaultValue = 0;

    private int fileSize_;
    /// <summary>
    ///Size of file, optional
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int FileSize {
      // Reads bit 2; when it is clear the result is 0 whatever fileSize_ holds.
      get { if ((_hasBits0 & 2) != 0) { return fileSize_; } else { return FileSizeDefaultValue; } }
      set {
        _hasBits0 |= 2;
        fileSize_ = value;
      }
    }
    /// <summary>Gets whether the "fileSize" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasFileSize {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "fileSize" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearFileSize() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "copies" field.</summary>
    public const int CopiesFieldNumber = 6;
    private readonly static int CopiesDefaultValue = 0;

    private int copies_;
    /// <summary>
    ///Number of copies
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Copies {
      // Bit 4; an unset Copies reads as 0, so only HasCopies distinguishes a sent 0 from nothing
      // sent.
      get { if ((_hasBits0 & 4) != 0) { return copies_; } else { return CopiesDefaultValue; } }
      set {
        _hasBits0 |= 4;
        copies_ = value;
      }
    }
    /// <summary>Gets whether the "copies" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCopies {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "copies" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCopies() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "orientation" field.</summary>
    public const int OrientationFieldNumber = 7;
    /// <summary>
    /// Used while bit 8 is clear, so an explicit Portrait and an absent orientation both read back
    /// as Portrait.
    /// </summary>
    private readonly static orientationOption OrientationDefaultValue = orientationOption.Portrait;

    private orientationOption orientation_;
    /// <summary>
    ///Orientation for the pdf file
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public orientationOption Orientation {
      get { if ((_hasBits0 & 8) != 0) { return orientation_; } else { return OrientationDefaultValue; } }
      set {
        _hasBits0 |= 8;
        orientation_ = value;
      }
    }
    /// <summary>Gets whether the "orientation" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasOrientation {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "orientation" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearOrientation() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "color" field.</summary>
    public const int ColorFieldNumber = 8;
    /// <summary>
    /// Used while bit 16 is clear, so a job without a colour field reads as Monochrome.
    /// </summary>
    private readonly static colorOption ColorDefaultValue = colorOption.Monochrome;

    private colorOption color_;
    /// <summary>
    ///Support monochrome and color options
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public colorOption Color {
      get { if ((_hasBits0 & 16) != 0) { return color_; } else { return ColorDefaultValue; } }
      set {
        _hasBits0 |= 16;
        color_ = value;
      }
    }
    /// <summary>Gets whether the "color" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasColor {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "color" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearColor() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "duplex" field.</summary>
    public const int DuplexFieldNumber = 9;
    /// <summary>
    /// Used while bit 32 is clear, so an absent duplex field reads as Simple.
    /// </summary>
    private readonly static duplexOption DuplexDefaultValue = duplexOption.Simple;

    private duplexOption duplex_;
    /// <summary>
    ///supporte simplex and duplex
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public duplexOption Duplex {
      get { if ((_hasBits0 & 32) != 0) { return duplex_; } else { return DuplexDefaultValue; } }
      set {
        _hasBits0 |= 32;
        duplex_ = value;
      }
    }
    /// <summary>Gets whether the "duplex" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDuplex {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "duplex" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDuplex() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "paperWidth" field.</summary>
    public const int PaperWidthFieldNumber = 10;
    private readonly static int PaperWidthDefaultValue = 0;

    private int paperWidth_;
    /// <summary>
    ///paper width, only used together with height
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PaperWidth {
      // Bit 64; width and height carry separate bits, so one can be present without the other.
      get { if ((_hasBits0 & 64) != 0) { return paperWidth_; } else { return PaperWidthDefaultValue; } }
      set {
        _hasBits0 |= 64;
        paperWidth_ = value;
      }
    }
    /// <summary>Gets whether the "paperWidth" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPaperWidth {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "paperWidth" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPaperWidth() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "paperHeight" field.</summary>
    public const int PaperHeightFieldNumber = 11;
    private readonly static int PaperHeightDefaultValue = 0;

    private int paperHeight_;
    /// <summary>
    ///paper height, only used together with width
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PaperHeight {
      get { if ((_hasBits0 & 128) != 0) { return paperHeight_; } else { return PaperHeightDefaultValue; } }
      set {
        _hasBits0 |= 128;
        paperHeight_ = value;
      }
    }
    /// <summary>Gets whether the "paperHeight" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPaperHeight {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the "paperHeight" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPaperHeight() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "xRes" field.</summary>
    public const int XResFieldNumber = 12;
    private readonly static int XResDefaultValue = 0;

    private int xRes_;
    /// <summary>
    ///x resolution dots-per-inch
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int XRes {
      // Bit 256; XRes and YRes have separate bits, so one resolution may be present without the
      // other.
      get { if ((_hasBits0 & 256) != 0) { return xRes_; } else { return XResDefaultValue; } }
      set {
        _hasBits0 |= 256;
        xRes_ = value;
      }
    }
    /// <summary>Gets whether the "xRes" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasXRes {
      get { return (_hasBits0 & 256) != 0; }
    }
    /// <summary>Clears the value of the "xRes" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearXRes() {
      _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "yRes" field.</summary>
    public const int YResFieldNumber = 13;
    private readonly static int YResDefaultValue = 0;

    private int yRes_;
    /// <summary>
    ///y resolution dots-per-inch
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int YRes {
      get { if ((_hasBits0 & 512) != 0) { return yRes_; } else { return YResDefaultValue; } }
      set {
        _hasBits0 |= 512;
        yRes_ = value;
      }
    }
    /// <summary>Gets whether the "yRes" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasYRes {
      get { return (_hasBits0 & 512) != 0; }
    }
    /// <summary>Clears the value of the "yRes" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearYRes() {
      _hasBits0 &= ~512;
    }

    /// <summary>Field number for the "collate" field.</summary>
    public const int CollateFieldNumber = 14;
    private readonly static bool CollateDefaultValue = false;

    private bool collate_;
    /// <summary>
    ///For multiple copies print
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Collate {
      // Bit 1024, the highest bit in use; reads false when unset.
      get { if ((_hasBits0 & 1024) != 0) { return collate_; } else { return CollateDefaultValue; } }
      set {
        _hasBits0 |= 1024;
        collate_ = value;
      }
    }
    /// <summary>Gets whether the "collate" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCollate {
      get { return (_hasBits0 & 1024) != 0; }
    }
    /// <summary>Clears the value of the "collate" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCollate() {
      _hasBits0 &= ~1024;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, and the typed Equals returns false for null.
      return Equals(other as PDFMeta);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PDFMeta other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared through their getters, so presence itself is not compared: a message
      // with Copies explicitly 0 equals one without Copies.
      if (PrinterId != other.PrinterId) return false;
      // The == operator compares string contents, and the getters turn null into empty, so an
      // unset name equals an empty one.
      if (PaperName != other.PaperName) return false;
      if (UserName != other.UserName) return false;
      if (DocName != other.DocName) return false;
      if (FileSize != other.FileSize) return false;
      if (Copies != other.Copies) return false;
      if (Orientation != other.Orientation) return false;
      if (Color != other.Color) return false;
      if (Duplex != other.Duplex) return false;
      if (PaperWidth != other.PaperWidth) return false;
      if (PaperHeight != other.PaperHeight) return false;
      if (XRes != other.XRes) return false;
      if (YRes != other.YRes) return false;
      if (Collate != other.Collate) return false;
      // The static object.Equals returns true when both sets are null; otherwise the set's own
      // Equals decides.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field, so unset fields leave the hash unchanged and
      // the order of the steps does not matter.
      int hash = 1;
      if (HasPrinterId) hash ^= PrinterId.GetHashCode();
      if (HasPaperName) hash ^= PaperName.GetHashCode();
      if (HasUserName) hash ^= UserName.GetHashCode();
      if (HasDocName) hash ^= DocName.GetHashCode();
      if (HasFileSize) hash ^= FileSize.GetHashCode();
      if (HasCopies) hash ^= Copies.GetHashCode();
      if (HasOrientation) hash ^= Orientation.GetHashCode();
      if (HasColor) hash ^= Color.GetHashCode();
      if (HasDuplex) hash ^= Duplex.GetHashCode();
      if (HasPaperWidth) hash ^= PaperWidth.GetHashCode();
      if (HasPaperHeight) hash ^= PaperHeight.GetHashCode();
      if (HasXRes) hash ^= XRes.GetHashCode();
      if (HasYRes) hash ^= YRes.GetHashCode();
      if (HasCollate) hash ^= Collate.GetHashCode();
      // Unknown fields add their own hash only when some were parsed.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging; the wire writer does not use it.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits, ORed with the wire type. PrinterId
      // is field 1 with varint type 0, so 1<<3|0 = 8; PaperName is field 2 with length-delimited
      // type 2, so 2<<3|2 = 18. Only present fields are written, in field-number order.
      if (HasPrinterId) {
        output.WriteRawTag(8);
        output.WriteInt32(PrinterId);
      }
      if (HasPaperName) {
        // Length-delimited: WriteString emits the UTF-8 byte count as a varint, then the bytes.
        output.WriteRawTag(18);
        output.WriteString(PaperName);
      }
      if (HasUserName) {
        output.WriteRawTag(26);
        output.WriteString(UserName);
      }
      if (HasDocName) {
        output.WriteRawTag(34);
        output.WriteString(DocName);
      }
      if (HasFileSize) {
        output.WriteRawTag(40);
        output.WriteInt32(FileSize);
      }
      if (HasCopies) {
        output.WriteRawTag(48);
        output.WriteInt32(Copies);
      }
      if (HasOrientation) {
        output.WriteRawTag(56);
        // Enums go out as their int value, varint-encoded like an int32.
        output.WriteEnum((int) Orientation);
      }
      if (HasColor) {
        output.WriteRawTag(64);
        output.WriteEnum((int) Color);
      }
      if (HasDuplex) {
        output.WriteRawTag(72);
        output.WriteEnum((int) Duplex);
      }
      if (HasPaperWidth) {
        // PaperWidth is field 10 with varint type, so 10<<3 = 80.
        output.WriteRawTag(80);
        output.WriteInt32(PaperWidth);
      }
      if (HasPaperHeight) {
        output.WriteRawTag(88);
        output.WriteInt32(PaperHeight);
      }
      if (HasXRes) {
        output.WriteRawTag(96);
        output.WriteInt32(XRes);
      }
      if (HasYRes) {
        output.WriteRawTag(104);
        output.WriteInt32(YRes);
      }
      if (HasCollate) {
        // Collate is field 14, giving 14<<3 = 112; this largest tag is still below 128, so it fits
        // in one byte.
        output.WriteRawTag(112);
        output.WriteBool(Collate);
      }
      // Unknown fields collected while parsing are written last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must count exactly the bytes InternalWriteTo emits, field by field, using the same
      // presence checks.
      int size = 0;
      if (HasPrinterId) {
        // Every tag here is below 128 and so takes 1 byte, and the value adds its varint length.
        // For example, PrinterId 5 gives 1 + 1 = 2 bytes, while a negative int32 takes 10 value
        // bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PrinterId);
      }
      if (HasPaperName) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes, so PaperName "A4" gives
        // 1 + (1 + 2) = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PaperName);
      }
      if (HasUserName) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(UserName);
      }
      if (HasDocName) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DocName);
      }
      if (HasFileSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(FileSize);
      }
      if (HasCopies) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Copies);
      }
      if (HasOrientation) {
        // An enum's size is the varint size of its int value, the same as for an int32.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Orientation);
      }
      if (HasColor) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Color);
      }
      if (HasDuplex) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Duplex);
      }
      if (HasPaperWidth) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PaperWidth);
      }
      if (HasPaperHeight) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(PaperHeight);
      }
      if (HasXRes) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(XRes);
      }
      if (HasYRes) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(YRes);
      }
      if (HasCollate) {
        // One tag byte plus one byte for the bool value.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PDFMeta other) {
      // A null source is ignored rather than throwing.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite this instance; fields absent there keep their
      // current value and presence here.
      if (other.HasPrinterId) {
        PrinterId = other.PrinterId;
      }
      if (other.HasPaperName) {
        PaperName = other.PaperName;
      }
      if (other.HasUserName) {
        UserName = other.UserName;
      }
      if (other.HasDocName) {
        DocName = other.DocName;
      }
      if (other.HasFileSize) {
        FileSize = other.FileSize;
      }
      if (other.HasCopies) {
        Copies = other.Copies;
      }
      if (other.HasOrientation) {
        Orientation = other.Orientation;
      }
      if (other.HasColor) {
        Color = other.Color;
      }
      if (other.HasDuplex) {
        Duplex = other.Duplex;
      }
      if (other.HasPaperWidth) {
        PaperWidth = other.PaperWidth;
      }
      if (other.HasPaperHeight) {
        PaperHeight = other.PaperHeight;
      }
      if (other.HasXRes) {
        XRes = other.XRes;
      }
      if (other.HasYRes) {
        YRes = other.YRes;
      }
      if (other.HasCollate) {
        Collate = other.Collate;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom; reading into a message that already holds values
      // merges, so fields missing from the input keep theirs.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; a field met twice is just
      // assigned twice, so the last value wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is stored in _unknownFields instead of being dropped,
            // including a known field number arriving with a different wire type (for example
            // field 1 as length-delimited, tag 10).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The tags in this switch are the same values InternalWriteTo writes, so a round trip
            // keeps every field.
            PrinterId = input.ReadInt32();
            break;
          }
          case 18: {
            // Goes through the setter, so the field becomes present even when the string read is
            // empty.
            PaperName = input.ReadString();
            break;
          }
          case 26: {
            UserName = input.ReadString();
            break;
          }
          case 34: {
            DocName = input.ReadString();
            break;
          }
          case 40: {
            FileSize = input.ReadInt32();
            break;
          }
          case 48: {
            Copies = input.ReadInt32();
            break;
          }
          case 56: {
            // The int read is cast straight to the enum, so a number with no named member is kept
            // as that raw value.
            Orientation = (global::PrintRedir.orientationOption) input.ReadEnum();
            break;
          }
          case 64: {
            Color = (global::PrintRedir.colorOption) input.ReadEnum();
            break;
          }
          case 72: {
            Duplex = (global::PrintRedir.duplexOption) input.ReadEnum();
            break;
          }
          case 80: {
            PaperWidth = input.ReadInt32();
            break;
          }
          case 88: {
            PaperHeight = input.ReadInt32();
            break;
          }
          case 96: {
            XRes = input.ReadInt32();
            break;
          }
          case 104: {
            YRes = input.ReadInt32();
            break;
          }
          case 112: {
            Collate = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

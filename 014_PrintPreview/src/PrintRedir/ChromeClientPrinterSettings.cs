/*
 * ChromeClientPrinterSettings: print options chosen on a browser client (paper, N-up, orientation, duplex, copies).
 * Generated from printRedir.proto (the schema in PrintRedirReflection's descriptor) by protoc 3.23.3
 * of Google.Protobuf.Tools, in the form of the other message classes here.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace PrintRedir {

  /// <summary>
  /// A message class with explicit presence for every field. The three byte fields count as set
  /// while their backing field is non-null, and the ten scalar fields while their bit in _hasBits0
  /// is set. Only set fields are written, hashed and merged. Unrecognised input is kept in
  /// _unknownFields and written back out with the known fields.
  /// </summary>
  public sealed class ChromeClientPrinterSettings : pb::IMessage<ChromeClientPrinterSettings>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser is shared; its factory makes a new, empty message for each parse.
    /// </summary>
    private static readonly pb::MessageParser<ChromeClientPrinterSettings> _parser = new pb::MessageParser<ChromeClientPrinterSettings>(() => new ChromeClientPrinterSettings());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits of the scalar fields, in field order: 1 orientation, 2 pageSet, 4 duplex, 8
    /// copies, 16 nup, 32 xRes, 64 yRes, 128 color, 256 collate, 512 reverse.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ChromeClientPrinterSettings> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 picks this message by its position among the message types of the file descriptor,
      // so it holds only while that order holds.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChromeClientPrinterSettings() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChromeClientPrinterSettings(ChromeClientPrinterSettings other) : this() {
      // The presence bits are copied along with the values, so unset fields stay unset in the
      // copy. ByteString values are immutable, so the two messages can share them.
      _hasBits0 = other._hasBits0;
      paperName_ = other.paperName_;
      paperSource_ = other.paperSource_;
      nupLayout_ = other.nupLayout_;
      orientation_ = other.orientation_;
      pageSet_ = other.pageSet_;
      duplex_ = other.duplex_;
      copies_ = other.copies_;
      nup_ = other.nup_;
      xRes_ = other.xRes_;
      yRes_ = other.yRes_;
      color_ = other.color_;
      collate_ = other.collate_;
      reverse_ = other.reverse_;
      // Unknown fields are cloned, so later merges into the copy leave the original's set as it
      // was.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ChromeClientPrinterSettings Clone() {
      // The clone is built by the copy constructor, so changing the clone leaves this message as
      // it was.
      return new ChromeClientPrinterSettings(this);
    }

    /// <summary>Field number for the "paperName" field.</summary>
    public const int PaperNameFieldNumber = 1;
    private readonly static pb::ByteString PaperNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString paperName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PaperName {
      // Falls back to the empty default while unset, so callers never get null. HasPaperName tells
      // an unset field apart from one set to empty.
      get { return paperName_ ?? PaperNameDefaultValue; }
      set {
        // A null value throws ArgumentNullException; ClearPaperName is the way to unset the field.
        paperName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "paperName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPaperName {
      // Presence means the backing field is non-null. A field set to an empty ByteString therefore
      // counts as set and is written with a zero length.
      get { return paperName_ != null; }
    }
    /// <summary>Clears the value of the "paperName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPaperName() {
      paperName_ = null;
    }

    /// <summary>Field number for the "paperSource" field.</summary>
    public const int PaperSourceFieldNumber = 2;
    private readonly static pb::ByteString PaperSourceDefaultValue = pb::ByteString.Empty;

    /// <summary>
    /// PaperSource keeps the same rules as PaperName: presence is a non-null backing field, the
    /// default is empty, and the setter rejects null.
    /// </summary>
    private pb::ByteString paperSource_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString PaperSource {
      get { return paperSource_ ?? PaperSourceDefaultValue; }
      set {
        paperSource_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "paperSource" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPaperSource {
      get { return paperSource_ != null; }
    }
    /// <summary>Clears the value of the "paperSource" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPaperSource() {
      // Nulling the backing field unsets it, after which the getter returns the empty default
      // again.
      paperSource_ = null;
    }

    /// <summary>Field number for the "nupLayout" field.</summary>
    public const int NupLayoutFieldNumber = 3;
    private readonly static pb::ByteString NupLayoutDefaultValue = pb::ByteString.Empty;

    /// <summary>
    /// NupLayout follows the same null-based presence rules.
    /// </summary>
    private pb::ByteString nupLayout_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString NupLayout {
      get { return nupLayout_ ?? NupLayoutDefaultValue; }
      set {
        nupLayout_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "nupLayout" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasNupLayout {
      get { return nupLayout_ != null; }
    }
    /// <summary>Clears the value of the "nupLayout" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearNupLayout() {
      nupLayout_ = null;
    }

    /// <summary>Field number for the "orientation" field.</summary>
    public const int OrientationFieldNumber = 4;
    /// <summary>
    /// Portrait is what the getter gives while bit 1 is clear; nothing is written to the wire for
    /// it.
    /// </summary>
    private readonly static global::PrintRedir.orientationOption OrientationDefaultValue = global::PrintRedir.orientationOption.Portrait;

    private global::PrintRedir.orientationOption orientation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.orientationOption Orientation {
      // The getter tests the bit, not orientation_. A value left behind by ClearOrientation stays
      // hidden until the setter runs again.
      get { if ((_hasBits0 & 1) != 0) { return orientation_; } else { return OrientationDefaultValue; } }
      set {
        // Setting any value, the default included, marks the field present, so it is serialized.
        _hasBits0 |= 1;
        orientation_ = value;
      }
    }
    /// <summary>Gets whether the "orientation" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasOrientation {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "orientation" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearOrientation() {
      // Only the bit is cleared. orientation_ keeps its old value, which no code reads while the
      // bit is clear.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "pageSet" field.</summary>
    public const int PageSetFieldNumber = 5;
    /// <summary>
    /// AllSheets is the value read while bit 2 is clear.
    /// </summary>
    private readonly static global::PrintRedir.pageSetOption PageSetDefaultValue = global::PrintRedir.pageSetOption.AllSheets;

    private global::PrintRedir.pageSetOption pageSet_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.pageSetOption PageSet {
      get { if ((_hasBits0 & 2) != 0) { return pageSet_; } else { return PageSetDefaultValue; } }
      set {
        _hasBits0 |= 2;
        pageSet_ = value;
      }
    }
    /// <summary>Gets whether the "pageSet" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPageSet {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "pageSet" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPageSet() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "duplex" field.</summary>
    public const int DuplexFieldNumber = 6;
    /// <summary>
    /// Simple is the value read while bit 4 is clear.
    /// </summary>
    private readonly static global::PrintRedir.duplexOption DuplexDefaultValue = global::PrintRedir.duplexOption.Simple;

    private global::PrintRedir.duplexOption duplex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.duplexOption Duplex {
      get { if ((_hasBits0 & 4) != 0) { return duplex_; } else { return DuplexDefaultValue; } }
      set {
        _hasBits0 |= 4;
        duplex_ = value;
      }
    }
    /// <summary>Gets whether the "duplex" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDuplex {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "duplex" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDuplex() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "copies" field.</summary>
    public const int CopiesFieldNumber = 7;
    /// <summary>
    /// Copies reads as 0 while unset; HasCopies tells that case apart from a 0 that was actually
    /// set.
    /// </summary>
    private readonly static uint CopiesDefaultValue = 0;

    private uint copies_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Copies {
      get { if ((_hasBits0 & 8) != 0) { return copies_; } else { return CopiesDefaultValue; } }
      set {
        _hasBits0 |= 8;
        copies_ = value;
      }
    }
    /// <summary>Gets whether the "copies" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCopies {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "copies" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCopies() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "nup" field.</summary>
    public const int NupFieldNumber = 8;
    /// <summary>
    /// Nup likewise reads as 0 while bit 16 is clear.
    /// </summary>
    private readonly static uint NupDefaultValue = 0;

    private uint nup_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Nup {
      get { if ((_hasBits0 & 16) != 0) { return nup_; } else { return NupDefaultValue; } }
      set {
        _hasBits0 |= 16;
        nup_ = value;
      }
    }
    /// <summary>Gets whether the "nup" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasNup {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "nup" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearNup() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "xRes" field.</summary>
    public const int XResFieldNumber = 9;
    /// <summary>
    /// XRes and YRes (bits 32 and 64) also read as 0 until they are set.
    /// </summary>
    private readonly static uint XResDefaultValue = 0;

    private uint xRes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint XRes {
      get { if ((_hasBits0 & 32) != 0) { return xRes_; } else { return XResDefaultValue; } }
      set {
        _hasBits0 |= 32;
        xRes_ = value;
      }
    }
    /// <summary>Gets whether the "xRes" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasXRes {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "xRes" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearXRes() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "yRes" field.</summary>
    public const int YResFieldNumber = 10;
    private readonly static uint YResDefaultValue = 0;

    private uint yRes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint YRes {
      get { if ((_hasBits0 & 64) != 0) { return yRes_; } else { return YResDefaultValue; } }
      set {
        _hasBits0 |= 64;
        yRes_ = value;
      }
    }
    /// <summary>Gets whether the "yRes" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasYRes {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the "yRes" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearYRes() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "color" field.</summary>
    public const int ColorFieldNumber = 11;
    /// <summary>
    /// Color, collate and reverse read as false until set. Each has its own bit (128, 256, 512), so
    /// setting one never marks another present.
    /// </summary>
    private readonly static bool ColorDefaultValue = false;

    private bool color_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Color {
      get { if ((_hasBits0 & 128) != 0) { return color_; } else { return ColorDefaultValue; } }
      set {
        _hasBits0 |= 128;
        color_ = value;
      }
    }
    /// <summary>Gets whether the "color" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasColor {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the "color" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearColor() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "collate" field.</summary>
    public const int CollateFieldNumber = 12;
    private readonly static bool CollateDefaultValue = false;

    private bool collate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Collate {
      get { if ((_hasBits0 & 256) != 0) { return collate_; } else { return CollateDefaultValue; } }
      set {
        _hasBits0 |= 256;
        collate_ = value;
      }
    }
    /// <summary>Gets whether the "collate" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCollate {
      get { return (_hasBits0 & 256) != 0; }
    }
    /// <summary>Clears the value of the "collate" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCollate() {
      _hasBits0 &= ~256;
    }

    /// <summary>Field number for the "reverse" field.</summary>
    public const int ReverseFieldNumber = 13;
    private readonly static bool ReverseDefaultValue = false;

    private bool reverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Reverse {
      get { if ((_hasBits0 & 512) != 0) { return reverse_; } else { return ReverseDefaultValue; } }
      set {
        _hasBits0 |= 512;
        reverse_ = value;
      }
    }
    /// <summary>Gets whether the "reverse" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasReverse {
      get { return (_hasBits0 & 512) != 0; }
    }
    /// <summary>Clears the value of the "reverse" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearReverse() {
      _hasBits0 &= ~512;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // A non-message argument becomes null through the as cast, and the typed overload returns
      // false for it.
      return Equals(other as ChromeClientPrinterSettings);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ChromeClientPrinterSettings other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance is equal to itself without any field comparison.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared by the values their getters return, so an unset field and one set to
      // its default value compare equal here.
      if (PaperName != other.PaperName) return false;
      if (PaperSource != other.PaperSource) return false;
      if (NupLayout != other.NupLayout) return false;
      if (Orientation != other.Orientation) return false;
      if (PageSet != other.PageSet) return false;
      if (Duplex != other.Duplex) return false;
      if (Copies != other.Copies) return false;
      if (Nup != other.Nup) return false;
      if (XRes != other.XRes) return false;
      if (YRes != other.YRes) return false;
      if (Color != other.Color) return false;
      if (Collate != other.Collate) return false;
      if (Reverse != other.Reverse) return false;
      // The static object.Equals handles null on either side: two null sets are equal, and one
      // null set with one non-null set are not.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starting from 1, the hash of each set field is folded in by XOR, so the result does not
      // depend on the order of the checks.
      int hash = 1;
      if (HasPaperName) hash ^= PaperName.GetHashCode();
      if (HasPaperSource) hash ^= PaperSource.GetHashCode();
      if (HasNupLayout) hash ^= NupLayout.GetHashCode();
      if (HasOrientation) hash ^= Orientation.GetHashCode();
      if (HasPageSet) hash ^= PageSet.GetHashCode();
      if (HasDuplex) hash ^= Duplex.GetHashCode();
      if (HasCopies) hash ^= Copies.GetHashCode();
      if (HasNup) hash ^= Nup.GetHashCode();
      if (HasXRes) hash ^= XRes.GetHashCode();
      if (HasYRes) hash ^= YRes.GetHashCode();
      if (HasColor) hash ^= Color.GetHashCode();
      if (HasCollate) hash ^= Collate.GetHashCode();
      if (HasReverse) hash ^= Reverse.GetHashCode();
      // A null unknown-field set adds nothing to the hash.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON text through the library's diagnostic formatter.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage reaches InternalWriteTo below through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits, ORed with the wire type. For
      // example, 10 is field 1 with type 2 (length-delimited bytes), and 32 is field 4 with type 0
      // (varint). Fields go out in number order, and only when present.
      if (HasPaperName) {
        output.WriteRawTag(10);
        output.WriteBytes(PaperName);
      }
      if (HasPaperSource) {
        output.WriteRawTag(18);
        output.WriteBytes(PaperSource);
      }
      if (HasNupLayout) {
        output.WriteRawTag(26);
        output.WriteBytes(NupLayout);
      }
      if (HasOrientation) {
        output.WriteRawTag(32);
        // An enum is written as the varint of its integer value.
        output.WriteEnum((int) Orientation);
      }
      if (HasPageSet) {
        output.WriteRawTag(40);
        output.WriteEnum((int) PageSet);
      }
      if (HasDuplex) {
        output.WriteRawTag(48);
        output.WriteEnum((int) Duplex);
      }
      if (HasCopies) {
        output.WriteRawTag(56);
        // Unsigned 32-bit values are varints, so small counts take one byte.
        output.WriteUInt32(Copies);
      }
      if (HasNup) {
        output.WriteRawTag(64);
        output.WriteUInt32(Nup);
      }
      if (HasXRes) {
        output.WriteRawTag(72);
        output.WriteUInt32(XRes);
      }
      if (HasYRes) {
        output.WriteRawTag(80);
        output.WriteUInt32(YRes);
      }
      if (HasColor) {
        output.WriteRawTag(88);
        // A bool is written as a one-byte varint, 0 or 1.
        output.WriteBool(Color);
      }
      if (HasCollate) {
        output.WriteRawTag(96);
        output.WriteBool(Collate);
      }
      if (HasReverse) {
        output.WriteRawTag(104);
        output.WriteBool(Reverse);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, after every known field, so data this class cannot interpret is
        // passed on.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasPaperName) {
        // Every tag here is below 128, so each takes one byte. ComputeBytesSize adds the length
        // prefix to the byte count; for example, a 2-byte PaperName gives 1 + (1 + 2) = 4.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(PaperName);
      }
      if (HasPaperSource) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(PaperSource);
      }
      if (HasNupLayout) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(NupLayout);
      }
      if (HasOrientation) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Orientation);
      }
      if (HasPageSet) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PageSet);
      }
      if (HasDuplex) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Duplex);
      }
      if (HasCopies) {
        // For example, Copies = 300 needs a two-byte varint, giving 1 + 2 = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Copies);
      }
      if (HasNup) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Nup);
      }
      if (HasXRes) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(XRes);
      }
      if (HasYRes) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(YRes);
      }
      if (HasColor) {
        // One tag byte plus one varint byte for the bool, whatever its value.
        size += 1 + 1;
      }
      if (HasCollate) {
        size += 1 + 1;
      }
      if (HasReverse) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // This sum has to agree field by field with what InternalWriteTo writes, so a field added to
      // one must be added to the other.
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ChromeClientPrinterSettings other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only fields present in other are copied, and they overwrite this message's values; its
      // remaining fields keep their values and presence.
      if (other.HasPaperName) {
        PaperName = other.PaperName;
      }
      if (other.HasPaperSource) {
        PaperSource = other.PaperSource;
      }
      if (other.HasNupLayout) {
        NupLayout = other.NupLayout;
      }
      if (other.HasOrientation) {
        Orientation = other.Orientation;
      }
      if (other.HasPageSet) {
        PageSet = other.PageSet;
      }
      if (other.HasDuplex) {
        Duplex = other.Duplex;
      }
      if (other.HasCopies) {
        Copies = other.Copies;
      }
      if (other.HasNup) {
        Nup = other.Nup;
      }
      if (other.HasXRes) {
        XRes = other.XRes;
      }
      if (other.HasYRes) {
        YRes = other.YRes;
      }
      if (other.HasColor) {
        Color = other.Color;
      }
      if (other.HasCollate) {
        Collate = other.Collate;
      }
      if (other.HasReverse) {
        Reverse = other.Reverse;
      }
      // The unknown fields of both messages are combined into this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage parses by calling InternalMergeFrom below. Fields already set that are
      // absent from the input keep their values.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Any tag not listed is stored in _unknownFields instead of being dropped. This
            // includes a known field number that arrives with another wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A field repeated in the input is read again, and the setter lets the last value read
            // replace the earlier ones.
            PaperName = input.ReadBytes();
            break;
          }
          case 18: {
            PaperSource = input.ReadBytes();
            break;
          }
          case 26: {
            NupLayout = input.ReadBytes();
            break;
          }
          case 32: {
            // The integer read is cast without a check, so a number with no orientationOption
            // member is stored as it is.
            Orientation = (global::PrintRedir.orientationOption) input.ReadEnum();
            break;
          }
          case 40: {
            // As with orientation, an undefined pageSetOption or duplexOption number is kept as
            // the cast value.
            PageSet = (global::PrintRedir.pageSetOption) input.ReadEnum();
            break;
          }
          case 48: {
            Duplex = (global::PrintRedir.duplexOption) input.ReadEnum();
            break;
          }
          case 56: {
            // uint32 fields are read from varints.
            Copies = input.ReadUInt32();
            break;
          }
          case 64: {
            Nup = input.ReadUInt32();
            break;
          }
          case 72: {
            XRes = input.ReadUInt32();
            break;
          }
          case 80: {
            YRes = input.ReadUInt32();
            break;
          }
          case 88: {
            // A bool is read from a varint, with any nonzero value meaning true.
            Color = input.ReadBool();
            break;
          }
          case 96: {
            Collate = input.ReadBool();
            break;
          }
          case 104: {
            // Every case goes through a setter that marks the field present, so a default value
            // that arrives in the input is still written back out.
            Reverse = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

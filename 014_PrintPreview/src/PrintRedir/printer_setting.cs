/*
 * Defines two protobuf message classes for print job options. LinuxPrinterSetting holds nine
 * scalar options plus a byte-string layout; PrinterSetting holds a signed pages-per-sheet count
 * plus three byte-string options. Each class tracks which fields were explicitly set: scalar
 * fields use bits of a private int, and byte-string fields use a null reference. Only set fields
 * are written, sized, hashed or merged. Writing runs WriteTo, then WriteRawMessage, then
 * InternalWriteTo; parsing runs Parser or MergeFrom(CodedInputStream), then InternalMergeFrom,
 * which dispatches on wire tags and keeps unrecognized fields so they are written back out
 * unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace PrintRedir {

  /// <summary>
  /// Linux printer settings
  /// </summary>
  public sealed class LinuxPrinterSetting : pb::IMessage<LinuxPrinterSetting>, pb::IBufferMessage {
    /// <summary>
    /// The factory lambda gives the shared parser a fresh, empty instance for every parse, so
    /// parsed messages never share state with each other.
    /// </summary>
    private static readonly pb::MessageParser<LinuxPrinterSetting> _parser = new pb::MessageParser<LinuxPrinterSetting>(() => new LinuxPrinterSetting());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; every method that touches it
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits: 1 copies, 2 color, 4 duplex, 8 orientation, 16 pageSize, 32 nup, 64 collate,
    /// 128 reverse, 256 pageSet. nupLayout has no bit because it uses a null reference instead.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<LinuxPrinterSetting> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 3 in the reflection descriptor's message list; this index must stay in step with
      // the order of messages in the schema it reflects.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LinuxPrinterSetting() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LinuxPrinterSetting(LinuxPrinterSetting other) : this() {
      // Copies the presence bits together with the raw backing values, so fields that were cleared
      // but still hold stale values stay hidden in the copy. nupLayout_ shares the same ByteString
      // reference rather than duplicating its bytes.
      _hasBits0 = other._hasBits0;
      copies_ = other.copies_;
      color_ = other.color_;
      duplex_ = other.duplex_;
      orientation_ = other.orientation_;
      pageSize_ = other.pageSize_;
      nup_ = other.nup_;
      nupLayout_ = other.nupLayout_;
      collate_ = other.collate_;
      reverse_ = other.reverse_;
      pageSet_ = other.pageSet_;
      // Unknown fields are cloned rather than shared, so later merges into either instance do not
      // show up in the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public LinuxPrinterSetting Clone() {
      return new LinuxPrinterSetting(this);
    }

    /// <summary>Field number for the "copies" field.</summary>
    public const int CopiesFieldNumber = 1;
    /// <summary>
    /// Returned by the getter whenever bit 1 is clear, so reading an unset Copies gives 0.
    /// </summary>
    private static readonly uint CopiesDefaultValue = 0;

    private uint copies_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Copies {
      // Reads presence from bit 1, not from the backing value. After ClearCopies, copies_ may
      // still hold an old number, but this getter hides it.
      get { if ((_hasBits0 & 1) != 0) { return copies_; } else { return CopiesDefaultValue; } }
      set {
        // The bit is set even when the value equals the default, so Copies = 0 still counts as set
        // and is written as tag 8 followed by a 0 byte, two bytes in all.
        _hasBits0 |= 1;
        copies_ = value;
      }
    }
    /// <summary>Gets whether the copies field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCopies {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the copies field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCopies() {
      // Only the presence bit is dropped; copies_ keeps its stale value until the next assignment
      // overwrites it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "color" field.</summary>
    public const int ColorFieldNumber = 2;
    private static readonly bool ColorDefaultValue = false;

    private bool color_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Color {
      // Same presence pattern as Copies, using bit 2.
      get { if ((_hasBits0 & 2) != 0) { return color_; } else { return ColorDefaultValue; } }
      set {
        _hasBits0 |= 2;
        color_ = value;
      }
    }
    /// <summary>Gets whether the color field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasColor {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the color field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearColor() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "duplex" field.</summary>
    public const int DuplexFieldNumber = 3;
    /// <summary>
    /// An unset Duplex reads as duplexOption.Simple rather than as whatever enum member has the
    /// value 0.
    /// </summary>
    private static readonly global::PrintRedir.duplexOption DuplexDefaultValue = global::PrintRedir.duplexOption.Simple;

    private global::PrintRedir.duplexOption duplex_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.duplexOption Duplex {
      // Uses bit 4; the enum value is stored unchanged, even if it matches no declared member.
      get { if ((_hasBits0 & 4) != 0) { return duplex_; } else { return DuplexDefaultValue; } }
      set {
        _hasBits0 |= 4;
        duplex_ = value;
      }
    }
    /// <summary>Gets whether the duplex field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDuplex {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the duplex field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDuplex() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "orientation" field.</summary>
    public const int OrientationFieldNumber = 4;
    private static readonly global::PrintRedir.orientationOption OrientationDefaultValue = global::PrintRedir.orientationOption.Portrait;

    private global::PrintRedir.orientationOption orientation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.orientationOption Orientation {
      // Uses bit 8; an unset Orientation reads as Portrait.
      get { if ((_hasBits0 & 8) != 0) { return orientation_; } else { return OrientationDefaultValue; } }
      set {
        _hasBits0 |= 8;
        orientation_ = value;
      }
    }
    /// <summary>Gets whether the orientation field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasOrientation {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the orientation field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearOrientation() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "pageSize" field.</summary>
    public const int PageSizeFieldNumber = 5;
    private static readonly uint PageSizeDefaultValue = 0;

    private uint pageSize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint PageSize {
      // Uses bit 16; PageSize is an unsigned number whose meaning this class does not check.
      get { if ((_hasBits0 & 16) != 0) { return pageSize_; } else { return PageSizeDefaultValue; } }
      set {
        _hasBits0 |= 16;
        pageSize_ = value;
      }
    }
    /// <summary>Gets whether the pageSize field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPageSize {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the pageSize field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPageSize() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "nup" field.</summary>
    public const int NupFieldNumber = 6;
    private static readonly uint NupDefaultValue = 0;

    private uint nup_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Nup {
      // Uses bit 32; Nup has no range check, so 0 and very large counts are both stored as given.
      get { if ((_hasBits0 & 32) != 0) { return nup_; } else { return NupDefaultValue; } }
      set {
        _hasBits0 |= 32;
        nup_ = value;
      }
    }
    /// <summary>Gets whether the nup field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasNup {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the nup field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearNup() {
      _hasBits0 &= ~32;
    }

    /// <summary>Field number for the "nupLayout" field.</summary>
    public const int NupLayoutFieldNumber = 7;
    /// <summary>
    /// Returned when nupLayout_ is null, so the getter never hands out null.
    /// </summary>
    private static readonly pb::ByteString NupLayoutDefaultValue = pb::ByteString.Empty;

    private pb::ByteString nupLayout_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString NupLayout {
      // Presence for this field is nupLayout_ being non-null, not a bit in _hasBits0.
      get { return nupLayout_ ?? NupLayoutDefaultValue; }
      set {
        // Passing null throws ArgumentNullException; use ClearNupLayout to unset. An empty
        // ByteString still counts as set and is written as tag 58 with a zero length.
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
      // Null is the unset state checked by HasNupLayout, InternalWriteTo and CalculateSize.
      nupLayout_ = null;
    }

    /// <summary>Field number for the "collate" field.</summary>
    public const int CollateFieldNumber = 8;
    private static readonly bool CollateDefaultValue = false;

    private bool collate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Collate {
      // Uses bit 64; an unset Collate reads as false.
      get { if ((_hasBits0 & 64) != 0) { return collate_; } else { return CollateDefaultValue; } }
      set {
        _hasBits0 |= 64;
        collate_ = value;
      }
    }
    /// <summary>Gets whether the collate field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasCollate {
      get { return (_hasBits0 & 64) != 0; }
    }
    /// <summary>Clears the value of the collate field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearCollate() {
      _hasBits0 &= ~64;
    }

    /// <summary>Field number for the "reverse" field.</summary>
    public const int ReverseFieldNumber = 9;
    private static readonly bool ReverseDefaultValue = false;

    private bool reverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Reverse {
      // Uses bit 128; an unset Reverse reads as false.
      get { if ((_hasBits0 & 128) != 0) { return reverse_; } else { return ReverseDefaultValue; } }
      set {
        _hasBits0 |= 128;
        reverse_ = value;
      }
    }
    /// <summary>Gets whether the reverse field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasReverse {
      get { return (_hasBits0 & 128) != 0; }
    }
    /// <summary>Clears the value of the reverse field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearReverse() {
      _hasBits0 &= ~128;
    }

    /// <summary>Field number for the "pageSet" field.</summary>
    public const int PageSetFieldNumber = 10;
    /// <summary>
    /// An unset PageSet reads as AllSheets.
    /// </summary>
    private static readonly global::PrintRedir.pageSetOption PageSetDefaultValue = global::PrintRedir.pageSetOption.AllSheets;

    private global::PrintRedir.pageSetOption pageSet_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.pageSetOption PageSet {
      // Uses bit 256, the highest bit this class needs; it lies beyond the first byte but still
      // fits in the int.
      get { if ((_hasBits0 & 256) != 0) { return pageSet_; } else { return PageSetDefaultValue; } }
      set {
        _hasBits0 |= 256;
        pageSet_ = value;
      }
    }
    /// <summary>Gets whether the pageSet field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPageSet {
      get { return (_hasBits0 & 256) != 0; }
    }
    /// <summary>Clears the value of the pageSet field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPageSet() {
      _hasBits0 &= ~256;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // The as cast turns any object of another type into null, which the typed overload treats as
      // not equal.
      return Equals(other as LinuxPrinterSetting);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(LinuxPrinterSetting other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the effective values through the getters, so an unset field and a field
      // explicitly set to its default compare equal here.
      if (Copies != other.Copies) return false;
      if (Color != other.Color) return false;
      if (Duplex != other.Duplex) return false;
      if (Orientation != other.Orientation) return false;
      if (PageSize != other.PageSize) return false;
      if (Nup != other.Nup) return false;
      // ByteString equality compares the byte contents, not the references.
      if (NupLayout != other.NupLayout) return false;
      if (Collate != other.Collate) return false;
      if (Reverse != other.Reverse) return false;
      if (PageSet != other.PageSet) return false;
      // The static object.Equals is used so that two null unknown-field sets compare equal without
      // a null dereference.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts from 1 and XORs in the hash of each set field only. Because XOR ignores order, the
      // result does not depend on the order fields were assigned.
      int hash = 1;
      if (HasCopies) hash ^= Copies.GetHashCode();
      if (HasColor) hash ^= Color.GetHashCode();
      if (HasDuplex) hash ^= Duplex.GetHashCode();
      if (HasOrientation) hash ^= Orientation.GetHashCode();
      if (HasPageSize) hash ^= PageSize.GetHashCode();
      if (HasNup) hash ^= Nup.GetHashCode();
      if (HasNupLayout) hash ^= NupLayout.GetHashCode();
      if (HasCollate) hash ^= Collate.GetHashCode();
      if (HasReverse) hash ^= Reverse.GetHashCode();
      if (HasPageSet) hash ^= PageSet.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Produces the JSON-style diagnostic text of the message, meant for logging and debugging
      // rather than for exchange.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes back into InternalWriteTo below, which holds the per-field
      // encoding.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order, each as a tag then a value. A tag is
      // (field number << 3) | wire type, so 8 means field 1 encoded as a varint.
      if (HasCopies) {
        output.WriteRawTag(8);
        output.WriteUInt32(Copies);
      }
      if (HasColor) {
        output.WriteRawTag(16);
        output.WriteBool(Color);
      }
      if (HasDuplex) {
        output.WriteRawTag(24);
        // Enums go on the wire as their int value encoded as a varint, matching ComputeEnumSize in
        // CalculateSize.
        output.WriteEnum((int) Duplex);
      }
      if (HasOrientation) {
        output.WriteRawTag(32);
        output.WriteEnum((int) Orientation);
      }
      if (HasPageSize) {
        output.WriteRawTag(40);
        output.WriteUInt32(PageSize);
      }
      if (HasNup) {
        output.WriteRawTag(48);
        output.WriteUInt32(Nup);
      }
      if (HasNupLayout) {
        // 58 is (7 << 3) | 2, a length-delimited field: a varint length followed by the raw bytes.
        output.WriteRawTag(58);
        output.WriteBytes(NupLayout);
      }
      if (HasCollate) {
        output.WriteRawTag(64);
        output.WriteBool(Collate);
      }
      if (HasReverse) {
        output.WriteRawTag(72);
        output.WriteBool(Reverse);
      }
      if (HasPageSet) {
        // 80 is (10 << 3) | 0, field 10 as a varint.
        output.WriteRawTag(80);
        output.WriteEnum((int) PageSet);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, so data from unrecognized fields read
        // earlier is passed on unchanged.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must count exactly what InternalWriteTo writes. The leading 1 in each branch is the tag
      // byte, because every tag here is below 128 and fits in one varint byte. Example: Copies =
      // 300 needs a two-byte varint, so it adds 1 + 2 = 3.
      int size = 0;
      if (HasCopies) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Copies);
      }
      if (HasColor) {
        // A bool is always one tag byte plus one value byte, whatever its value.
        size += 1 + 1;
      }
      if (HasDuplex) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Duplex);
      }
      if (HasOrientation) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Orientation);
      }
      if (HasPageSize) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(PageSize);
      }
      if (HasNup) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Nup);
      }
      if (HasNupLayout) {
        // ComputeBytesSize includes the length prefix. Example: a 5-byte layout adds 1 tag + 1
        // length + 5 data = 7.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(NupLayout);
      }
      if (HasCollate) {
        size += 1 + 1;
      }
      if (HasReverse) {
        size += 1 + 1;
      }
      if (HasPageSet) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PageSet);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(LinuxPrinterSetting other) {
      // Merging from null does nothing and leaves this instance unchanged.
      if (other == null) {
        return;
      }
      // Only fields set on other are copied, so unset fields there never reset this instance. A
      // field set on other to its default value does overwrite this instance's value.
      if (other.HasCopies) {
        Copies = other.Copies;
      }
      if (other.HasColor) {
        Color = other.Color;
      }
      if (other.HasDuplex) {
        Duplex = other.Duplex;
      }
      if (other.HasOrientation) {
        Orientation = other.Orientation;
      }
      if (other.HasPageSize) {
        PageSize = other.PageSize;
      }
      if (other.HasNup) {
        Nup = other.Nup;
      }
      if (other.HasNupLayout) {
        NupLayout = other.NupLayout;
      }
      if (other.HasCollate) {
        Collate = other.Collate;
      }
      if (other.HasReverse) {
        Reverse = other.Reverse;
      }
      if (other.HasPageSet) {
        PageSet = other.PageSet;
      }
      // Unknown fields from both instances are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Values are merged into the current instance rather than reset first, so fields absent from
      // the input keep their existing values.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not matched exactly lands here. That includes a known field number arriving
            // with an unexpected wire type, such as tag 10 for field 1, which is kept as an
            // unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If the same tag appears twice, the setter simply overwrites, so the last value read
            // wins.
            Copies = input.ReadUInt32();
            break;
          }
          case 16: {
            Color = input.ReadBool();
            break;
          }
          case 24: {
            // The int is cast without a range check, so an enum number this code does not declare
            // is kept and written back as-is.
            Duplex = (global::PrintRedir.duplexOption) input.ReadEnum();
            break;
          }
          case 32: {
            Orientation = (global::PrintRedir.orientationOption) input.ReadEnum();
            break;
          }
          case 40: {
            PageSize = input.ReadUInt32();
            break;
          }
          case 48: {
            Nup = input.ReadUInt32();
            break;
          }
          case 58: {
            // The setter marks the field present even when the read bytes are empty.
            NupLayout = input.ReadBytes();
            break;
          }
          case 64: {
            Collate = input.ReadBool();
            break;
          }
          case 72: {
            Reverse = input.ReadBool();
            break;
          }
          case 80: {
            PageSet = (global::PrintRedir.pageSetOption) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries four optional fields: a signed pages-per-sheet count tracked by bit 1, and three byte
  /// strings (nup_layout, staple, punch) whose presence is a non-null reference. It follows the
  /// same write, size, merge and parse paths as LinuxPrinterSetting.
  /// </summary>
  public sealed class PrinterSetting : pb::IMessage<PrinterSetting>, pb::IBufferMessage {
    private static readonly pb::MessageParser<PrinterSetting> _parser = new pb::MessageParser<PrinterSetting>(() => new PrinterSetting());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Only bit 1 is used, for nup_pages_per_sheet; the byte-string fields need no bits.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PrinterSetting> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 4 in the reflection descriptor's message list; it must stay in step with the
      // schema's message order.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterSetting() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterSetting(PrinterSetting other) : this() {
      // Copies the presence bit and the values; the three ByteString references are shared with
      // other rather than duplicated.
      _hasBits0 = other._hasBits0;
      nupPagesPerSheet_ = other.nupPagesPerSheet_;
      nupLayout_ = other.nupLayout_;
      staple_ = other.staple_;
      punch_ = other.punch_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterSetting Clone() {
      return new PrinterSetting(this);
    }

    /// <summary>Field number for the "nup_pages_per_sheet" field.</summary>
    public const int NupPagesPerSheetFieldNumber = 1;
    /// <summary>
    /// Returned whenever bit 1 is clear, so an unset count reads as 0.
    /// </summary>
    private static readonly int NupPagesPerSheetDefaultValue = 0;

    private int nupPagesPerSheet_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int NupPagesPerSheet {
      // Signed, unlike LinuxPrinterSetting.Nup, so negative values can be stored and sent.
      get { if ((_hasBits0 & 1) != 0) { return nupPagesPerSheet_; } else { return NupPagesPerSheetDefaultValue; } }
      set {
        // Setting 0 still marks the field present, so it is written out.
        _hasBits0 |= 1;
        nupPagesPerSheet_ = value;
      }
    }
    /// <summary>Gets whether the nup_pages_per_sheet field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasNupPagesPerSheet {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the nup_pages_per_sheet field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearNupPagesPerSheet() {
      // Only the bit is dropped; the stale value stays hidden behind the getter.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "nup_layout" field.</summary>
    public const int NupLayoutFieldNumber = 2;
    private static readonly pb::ByteString NupLayoutDefaultValue = pb::ByteString.Empty;

    private pb::ByteString nupLayout_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString NupLayout {
      // Never returns null; an unset layout reads as an empty ByteString.
      get { return nupLayout_ ?? NupLayoutDefaultValue; }
      set {
        // Null throws ArgumentNullException; use ClearNupLayout to unset.
        nupLayout_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "nup_layout" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasNupLayout {
      get { return nupLayout_ != null; }
    }
    /// <summary>Clears the value of the "nup_layout" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearNupLayout() {
      nupLayout_ = null;
    }

    /// <summary>Field number for the "staple" field.</summary>
    public const int StapleFieldNumber = 3;
    private static readonly pb::ByteString StapleDefaultValue = pb::ByteString.Empty;

    private pb::ByteString staple_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Staple {
      // Same null-based presence as NupLayout; an unset Staple reads as empty.
      get { return staple_ ?? StapleDefaultValue; }
      set {
        // An empty ByteString assigned here still counts as set and is written with a zero length.
        staple_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "staple" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasStaple {
      get { return staple_ != null; }
    }
    /// <summary>Clears the value of the "staple" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearStaple() {
      staple_ = null;
    }

    /// <summary>Field number for the "punch" field.</summary>
    public const int PunchFieldNumber = 4;
    private static readonly pb::ByteString PunchDefaultValue = pb::ByteString.Empty;

    private pb::ByteString punch_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Punch {
      // Same null-based presence; an unset Punch reads as empty.
      get { return punch_ ?? PunchDefaultValue; }
      set {
        punch_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "punch" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasPunch {
      get { return punch_ != null; }
    }
    /// <summary>Clears the value of the "punch" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearPunch() {
      punch_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as PrinterSetting);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PrinterSetting other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the getter values, so an unset count equals an explicit 0.
      if (NupPagesPerSheet != other.NupPagesPerSheet) return false;
      if (NupLayout != other.NupLayout) return false;
      // The byte-string fields are compared by content.
      if (Staple != other.Staple) return false;
      if (Punch != other.Punch) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only set fields feed the XOR, as in LinuxPrinterSetting.
      if (HasNupPagesPerSheet) hash ^= NupPagesPerSheet.GetHashCode();
      if (HasNupLayout) hash ^= NupLayout.GetHashCode();
      if (HasStaple) hash ^= Staple.GetHashCode();
      if (HasPunch) hash ^= Punch.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasNupPagesPerSheet) {
        // WriteInt32 sign-extends negative values, so a negative count takes a 10-byte varint on
        // the wire.
        output.WriteRawTag(8);
        output.WriteInt32(NupPagesPerSheet);
      }
      if (HasNupLayout) {
        // 18, 26 and 34 are fields 2, 3 and 4 with wire type 2 (length-delimited).
        output.WriteRawTag(18);
        output.WriteBytes(NupLayout);
      }
      if (HasStaple) {
        output.WriteRawTag(26);
        output.WriteBytes(Staple);
      }
      if (HasPunch) {
        output.WriteRawTag(34);
        output.WriteBytes(Punch);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasNupPagesPerSheet) {
        // Example: NupPagesPerSheet = 4 adds 1 + 1 = 2, while -1 adds 1 + 10 = 11 because of the
        // sign extension.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NupPagesPerSheet);
      }
      if (HasNupLayout) {
        // Each byte-string field adds its tag byte, its varint length and its data bytes.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(NupLayout);
      }
      if (HasStaple) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Staple);
      }
      if (HasPunch) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Punch);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PrinterSetting other) {
      // Merging from null does nothing.
      if (other == null) {
        return;
      }
      // A field is copied only if it is set on other; byte-string fields count as set when other's
      // reference is non-null.
      if (other.HasNupPagesPerSheet) {
        NupPagesPerSheet = other.NupPagesPerSheet;
      }
      if (other.HasNupLayout) {
        NupLayout = other.NupLayout;
      }
      if (other.HasStaple) {
        Staple = other.Staple;
      }
      if (other.HasPunch) {
        Punch = other.Punch;
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current instance without clearing it first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Stops when ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags with no exact match, including known numbers with a different wire type, are
            // preserved as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Reads a varint as a signed 32-bit value; a repeated tag overwrites the earlier
            // value.
            NupPagesPerSheet = input.ReadInt32();
            break;
          }
          case 18: {
            // Each byte-string case assigns through the setter, which marks the field present even
            // for zero-length data.
            NupLayout = input.ReadBytes();
            break;
          }
          case 26: {
            Staple = input.ReadBytes();
            break;
          }
          case 34: {
            Punch = input.ReadBytes();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

/*
 * PrinterDataKey: one printer driver registry value, its key, value name, type and data.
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
  /// Message with three optional byte blobs (fields 1, 2 and 5) and three optional int32 values
  /// (fields 3, 4 and 6). ValueNameSize and DataSize are stored as separate numbers; nothing here
  /// derives them from, or checks them against, the lengths of ValueName and Data.
  /// </summary>
  public sealed class PrinterDataKey : pb::IMessage<PrinterDataKey>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<PrinterDataKey> _parser = new pb::MessageParser<PrinterDataKey>(() => new PrinterDataKey());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bits cover the int fields only: 1 for ValueNameSize, 2 for KeyType and 4 for
    /// DataSize. The three ByteString fields mark presence by being non-null.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PrinterDataKey> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 7 in the schema descriptor's message list, and it must stay aligned with the schema
      // order.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDataKey() {
    }

    /// <summary>
    /// Copies the presence bits and every backing field. The ByteString references are shared,
    /// which is sufficient because a ByteString cannot be changed after creation.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDataKey(PrinterDataKey other) : this() {
      _hasBits0 = other._hasBits0;
      keyName_ = other.keyName_;
      valueName_ = other.valueName_;
      valueNameSize_ = other.valueNameSize_;
      keyType_ = other.keyType_;
      data_ = other.data_;
      dataSize_ = other.dataSize_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDataKey Clone() {
      return new PrinterDataKey(this);
    }

    /// <summary>Field number for the "keyName" field.</summary>
    public const int KeyNameFieldNumber = 1;
    private readonly static pb::ByteString KeyNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString keyName_;
    /// <summary>
    /// KeyName, ValueName and Data all work the same way: they read as an empty ByteString when
    /// unset, throw ArgumentNullException on a null assignment, and have a Clear method that resets
    /// them to null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString KeyName {
      get { return keyName_ ?? KeyNameDefaultValue; }
      set {
        keyName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "keyName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasKeyName {
      get { return keyName_ != null; }
    }
    /// <summary>Clears the value of the "keyName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearKeyName() {
      keyName_ = null;
    }

    /// <summary>Field number for the "valueName" field.</summary>
    public const int ValueNameFieldNumber = 2;
    private readonly static pb::ByteString ValueNameDefaultValue = pb::ByteString.Empty;

    private pb::ByteString valueName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString ValueName {
      get { return valueName_ ?? ValueNameDefaultValue; }
      set {
        valueName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "valueName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasValueName {
      get { return valueName_ != null; }
    }
    /// <summary>Clears the value of the "valueName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearValueName() {
      valueName_ = null;
    }

    /// <summary>Field number for the "valueNameSize" field.</summary>
    public const int ValueNameSizeFieldNumber = 3;
    private readonly static int ValueNameSizeDefaultValue = 0;

    private int valueNameSize_;
    /// <summary>
    /// Reads as 0 while bit 1 is clear. Any assignment, 0 included, sets the bit and makes the
    /// field part of the output.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ValueNameSize {
      get { if ((_hasBits0 & 1) != 0) { return valueNameSize_; } else { return ValueNameSizeDefaultValue; } }
      set {
        _hasBits0 |= 1;
        valueNameSize_ = value;
      }
    }
    /// <summary>Gets whether the "valueNameSize" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasValueNameSize {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "valueNameSize" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearValueNameSize() {
      // Dropping the bit leaves the old number in the backing field, but the getter then returns 0
      // and the field is not written. The other two Clear methods for ints do the same with bits 2
      // and 4.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "keyType" field.</summary>
    public const int KeyTypeFieldNumber = 4;
    private readonly static int KeyTypeDefaultValue = 0;

    private int keyType_;
    /// <summary>
    /// Bit 2 tracks KeyType. As an int32 field it accepts negative values, and each one costs ten
    /// varint bytes on the wire.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int KeyType {
      get { if ((_hasBits0 & 2) != 0) { return keyType_; } else { return KeyTypeDefaultValue; } }
      set {
        _hasBits0 |= 2;
        keyType_ = value;
      }
    }
    /// <summary>Gets whether the "keyType" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasKeyType {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "keyType" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearKeyType() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 5;
    private readonly static pb::ByteString DataDefaultValue = pb::ByteString.Empty;

    private pb::ByteString data_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString Data {
      get { return data_ ?? DataDefaultValue; }
      set {
        data_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "data" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasData {
      get { return data_ != null; }
    }
    /// <summary>Clears the value of the "data" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearData() {
      data_ = null;
    }

    /// <summary>Field number for the "dataSize" field.</summary>
    public const int DataSizeFieldNumber = 6;
    private readonly static int DataSizeDefaultValue = 0;

    private int dataSize_;
    /// <summary>
    /// Bit 4 tracks DataSize. Setting DataSize does not touch Data, and assigning Data does not
    /// update DataSize; any agreement between them is up to the code that fills the message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int DataSize {
      get { if ((_hasBits0 & 4) != 0) { return dataSize_; } else { return DataSizeDefaultValue; } }
      set {
        _hasBits0 |= 4;
        dataSize_ = value;
      }
    }
    /// <summary>Gets whether the "dataSize" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDataSize {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "dataSize" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDataSize() {
      _hasBits0 &= ~4;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as PrinterDataKey);
    }

    /// <summary>
    /// Compares all six fields through the getters in field order, so an absent field equals its
    /// default. ByteStrings compare by content.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PrinterDataKey other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (KeyName != other.KeyName) return false;
      if (ValueName != other.ValueName) return false;
      if (ValueNameSize != other.ValueNameSize) return false;
      if (KeyType != other.KeyType) return false;
      if (Data != other.Data) return false;
      if (DataSize != other.DataSize) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Only present fields are mixed in with XOR. For the int fields an explicit 0 contributes 0,
      // the same as absence.
      int hash = 1;
      if (HasKeyName) hash ^= KeyName.GetHashCode();
      if (HasValueName) hash ^= ValueName.GetHashCode();
      if (HasValueNameSize) hash ^= ValueNameSize.GetHashCode();
      if (HasKeyType) hash ^= KeyType.GetHashCode();
      if (HasData) hash ^= Data.GetHashCode();
      if (HasDataSize) hash ^= DataSize.GetHashCode();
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
      // Goes through WriteRawMessage, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Fields are written in number order, each behind its tag (field &lt;&lt; 3) | wire type. Tags
    /// 10, 18 and 42 are fields 1, 2 and 5 as length-delimited bytes; tags 24, 32 and 48 are fields
    /// 3, 4 and 6 as varints. Unknown bytes follow last.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasKeyName) {
        output.WriteRawTag(10);
        output.WriteBytes(KeyName);
      }
      if (HasValueName) {
        output.WriteRawTag(18);
        output.WriteBytes(ValueName);
      }
      if (HasValueNameSize) {
        output.WriteRawTag(24);
        output.WriteInt32(ValueNameSize);
      }
      if (HasKeyType) {
        output.WriteRawTag(32);
        output.WriteInt32(KeyType);
      }
      if (HasData) {
        output.WriteRawTag(42);
        output.WriteBytes(Data);
      }
      if (HasDataSize) {
        output.WriteRawTag(48);
        output.WriteInt32(DataSize);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree byte for byte with InternalWriteTo, with each field costing one tag byte plus its
    /// payload. Example: a 12-byte ValueName adds 1 + 1 + 12 = 14, ValueNameSize 12 adds 1 + 1 = 2,
    /// and KeyType -1 adds 1 + 10 = 11, because a negative int32 takes a full ten-byte varint.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasKeyName) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(KeyName);
      }
      if (HasValueName) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(ValueName);
      }
      if (HasValueNameSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ValueNameSize);
      }
      if (HasKeyType) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(KeyType);
      }
      if (HasData) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Data);
      }
      if (HasDataSize) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(DataSize);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Copies each field only when it is present in the source, so a merge never unsets anything
    /// here. A null source returns early. Unknown fields from both sides are combined.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PrinterDataKey other) {
      if (other == null) {
        return;
      }
      if (other.HasKeyName) {
        KeyName = other.KeyName;
      }
      if (other.HasValueName) {
        ValueName = other.ValueName;
      }
      if (other.HasValueNameSize) {
        ValueNameSize = other.ValueNameSize;
      }
      if (other.HasKeyType) {
        KeyType = other.KeyType;
      }
      if (other.HasData) {
        Data = other.Data;
      }
      if (other.HasDataSize) {
        DataSize = other.DataSize;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading into a message that already holds values merges into it rather than replacing it.
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads until ReadTag returns 0, and a tag that appears twice keeps the later value. A known
    /// field sent with another wire type, such as field 3 as length-delimited (tag 26), matches no
    /// case here and lands in _unknownFields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            KeyName = input.ReadBytes();
            break;
          }
          case 18: {
            ValueName = input.ReadBytes();
            break;
          }
          case 24: {
            ValueNameSize = input.ReadInt32();
            break;
          }
          case 32: {
            KeyType = input.ReadInt32();
            break;
          }
          case 42: {
            Data = input.ReadBytes();
            break;
          }
          case 48: {
            DataSize = input.ReadInt32();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

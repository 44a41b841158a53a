/*
 * DevCaps: one device-capability query of a printer, its result code, capability id and raw data.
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
  /// Message with two optional uint32 values (fields 1 and 2) and an optional byte blob (field 3).
  /// Tags it does not recognise are kept and re-emitted on write.
  /// </summary>
  public sealed class DevCaps : pb::IMessage<DevCaps>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DevCaps> _parser = new pb::MessageParser<DevCaps>(() => new DevCaps());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 1 marks QueryResult as set and bit 2 marks QueryCapId. Data tracks presence by data_
    /// being non-null instead of by a bit.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<DevCaps> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is this message's slot in the schema descriptor's message list and must follow the
      // schema's order.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DevCaps() {
    }

    /// <summary>
    /// Copies the presence bits along with the values. data_ is shared by reference, which is
    /// sufficient because a ByteString cannot be changed after creation.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DevCaps(DevCaps other) : this() {
      _hasBits0 = other._hasBits0;
      queryResult_ = other.queryResult_;
      queryCapId_ = other.queryCapId_;
      data_ = other.data_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public DevCaps Clone() {
      return new DevCaps(this);
    }

    /// <summary>Field number for the "queryResult" field.</summary>
    public const int QueryResultFieldNumber = 1;
    private readonly static uint QueryResultDefaultValue = 0;

    private uint queryResult_;
    /// <summary>
    /// An unset value reads as 0. Assigning 0 still sets bit 1, so HasQueryResult becomes true and
    /// the 0 is written out.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint QueryResult {
      get { if ((_hasBits0 & 1) != 0) { return queryResult_; } else { return QueryResultDefaultValue; } }
      set {
        _hasBits0 |= 1;
        queryResult_ = value;
      }
    }
    /// <summary>Gets whether the "queryResult" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasQueryResult {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "queryResult" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearQueryResult() {
      // Clears only bit 1. The stored number stays in queryResult_ but is hidden by the getter and
      // skipped on write. ClearQueryCapId does the same with bit 2.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "queryCapId" field.</summary>
    public const int QueryCapIdFieldNumber = 2;
    private readonly static uint QueryCapIdDefaultValue = 0;

    private uint queryCapId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint QueryCapId {
      get { if ((_hasBits0 & 2) != 0) { return queryCapId_; } else { return QueryCapIdDefaultValue; } }
      set {
        _hasBits0 |= 2;
        queryCapId_ = value;
      }
    }
    /// <summary>Gets whether the "queryCapId" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasQueryCapId {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "queryCapId" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearQueryCapId() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 3;
    private readonly static pb::ByteString DataDefaultValue = pb::ByteString.Empty;

    private pb::ByteString data_;
    /// <summary>
    /// Reads as ByteString.Empty when unset. Null cannot be assigned, because CheckNotNull throws
    /// ArgumentNullException; call ClearData to unset instead. Assigning an empty ByteString makes
    /// HasData true, so a zero-length field 3 is still written.
    /// </summary>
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
      // Setting the reference back to null is what makes HasData false.
      data_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as DevCaps);
    }

    /// <summary>
    /// Compares through the getters, so an unset field matches one set to its default. Data uses
    /// ByteString's == operator, which compares contents rather than references.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(DevCaps other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (QueryResult != other.QueryResult) return false;
      if (QueryCapId != other.QueryCapId) return false;
      if (Data != other.Data) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Only present fields are mixed in with XOR. An explicit 0 in either uint hashes to 0, the
    /// same as absence, which keeps the hash consistent with Equals for those two fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (HasQueryResult) hash ^= QueryResult.GetHashCode();
      if (HasQueryCapId) hash ^= QueryCapId.GetHashCode();
      if (HasData) hash ^= Data.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Renders the message as JSON through the diagnostic formatter, for inspection in logs or
      // the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Each tag is (field &lt;&lt; 3) | wire type. Tags 8 = (1 &lt;&lt; 3) | 0 and 16 = (2 &lt;&lt;
    /// 3) | 0 mark the varint fields; 26 = (3 &lt;&lt; 3) | 2 marks the length-prefixed Data.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasQueryResult) {
        output.WriteRawTag(8);
        output.WriteUInt32(QueryResult);
      }
      if (HasQueryCapId) {
        output.WriteRawTag(16);
        output.WriteUInt32(QueryCapId);
      }
      if (HasData) {
        output.WriteRawTag(26);
        output.WriteBytes(Data);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Each present field adds one tag byte plus its payload. Example: QueryResult 300 needs a
    /// two-byte varint, so it adds 1 + 2 = 3. A 5-byte Data adds 1 + 1 (length) + 5 = 7.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasQueryResult) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(QueryResult);
      }
      if (HasQueryCapId) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(QueryCapId);
      }
      if (HasData) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Data);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null source returns at once. Only fields set in the source overwrite this message, so
    /// unset source fields never clear values already here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(DevCaps other) {
      if (other == null) {
        return;
      }
      if (other.HasQueryResult) {
        QueryResult = other.QueryResult;
      }
      if (other.HasQueryCapId) {
        QueryCapId = other.QueryCapId;
      }
      if (other.HasData) {
        Data = other.Data;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until ReadTag gives 0 at the end of input. A later occurrence of the same tag
    /// overwrites the earlier one. Unrecognised tags go to _unknownFields and are re-emitted by
    /// InternalWriteTo.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            QueryResult = input.ReadUInt32();
            break;
          }
          case 16: {
            QueryCapId = input.ReadUInt32();
            break;
          }
          case 26: {
            Data = input.ReadBytes();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

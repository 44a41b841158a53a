/*
 * ClientInfo: the client's persistence switch and the fonts it offers.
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
  /// Message holding an optional bool at field 1 and a list of FontInfo messages at field 2. Bytes
  /// read under tags it does not recognise are kept in _unknownFields and written back out after
  /// the known fields.
  /// </summary>
  public sealed class ClientInfo : pb::IMessage<ClientInfo>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ClientInfo> _parser = new pb::MessageParser<ClientInfo>(() => new ClientInfo());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence bit for the only value-typed field: bit 1 marks DisablePersistence as set. The list
    /// needs no bit, because an empty list already means nothing was sent.
    /// </summary>
    private int _hasBits0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ClientInfo> Parser { get { return _parser; } }

    /// <summary>
    /// Index 6 selects this message's entry in the schema descriptor's message list. It must keep
    /// matching the schema's order, or reflection and JSON output would describe another type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientInfo() {
    }

    /// <summary>
    /// Copies the presence bits together with the values, so an unset flag stays unset in the copy
    /// instead of becoming an explicit false. The copy gets its own cloned FontInfo list, so adding
    /// to or removing from one message's list does not affect the other.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientInfo(ClientInfo other) : this() {
      _hasBits0 = other._hasBits0;
      disablePersistence_ = other.disablePersistence_;
      fontInfo_ = other.fontInfo_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ClientInfo Clone() {
      return new ClientInfo(this);
    }

    /// <summary>Field number for the "disablePersistence" field.</summary>
    public const int DisablePersistenceFieldNumber = 1;
    private readonly static bool DisablePersistenceDefaultValue = false;

    private bool disablePersistence_;
    /// <summary>
    /// An unset flag reads as false through the default. Assigning any value, false included, sets
    /// bit 1, so the flag is then written out as tag 8 followed by a zero byte.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool DisablePersistence {
      get { if ((_hasBits0 & 1) != 0) { return disablePersistence_; } else { return DisablePersistenceDefaultValue; } }
      set {
        _hasBits0 |= 1;
        disablePersistence_ = value;
      }
    }
    /// <summary>Gets whether the "disablePersistence" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDisablePersistence {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "disablePersistence" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDisablePersistence() {
      // Only the presence bit is dropped. The old value stays in disablePersistence_, but the
      // getter stops returning it and InternalWriteTo skips it.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "fontInfo" field.</summary>
    public const int FontInfoFieldNumber = 2;
    /// <summary>
    /// Wire tag 18 is field 2 shifted left by three and or-ed with wire type 2 (length-delimited):
    /// (2 &lt;&lt; 3) | 2 = 18. Each FontInfo element is written as its own tagged, length-prefixed
    /// record.
    /// </summary>
    private static readonly pb::FieldCodec<global::PrintRedir.FontInfo> _repeated_fontInfo_codec
        = pb::FieldCodec.ForMessage(18, global::PrintRedir.FontInfo.Parser);
    private readonly pbc::RepeatedField<global::PrintRedir.FontInfo> fontInfo_ = new pbc::RepeatedField<global::PrintRedir.FontInfo>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PrintRedir.FontInfo> FontInfo {
      get { return fontInfo_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ClientInfo);
    }

    /// <summary>
    /// Compares through the getters, so an unset flag equals one explicitly set to false. The lists
    /// must hold equal elements in the same order.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ClientInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DisablePersistence != other.DisablePersistence) return false;
      if(!fontInfo_.Equals(other.fontInfo_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Only a set flag is mixed into the hash. Since false.GetHashCode() is 0, an unset flag and an
    /// explicit false hash alike, which keeps the hash in line with Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (HasDisablePersistence) hash ^= DisablePersistence.GetHashCode();
      hash ^= fontInfo_.GetHashCode();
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

    /// <summary>
    /// Writes in ascending field order: the flag only when present, then every list element, then
    /// any preserved unknown bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasDisablePersistence) {
        output.WriteRawTag(8);
        output.WriteBool(DisablePersistence);
      }
      fontInfo_.WriteTo(ref output, _repeated_fontInfo_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo emits. The flag costs 1 + 1: one tag byte (8)
    /// and one varint byte for the bool.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasDisablePersistence) {
        size += 1 + 1;
      }
      size += fontInfo_.CalculateSize(_repeated_fontInfo_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null source is ignored. The flag is overwritten only when the source has it set. Font
    /// entries are appended rather than replaced, so merging the same source twice doubles the
    /// list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ClientInfo other) {
      if (other == null) {
        return;
      }
      if (other.HasDisablePersistence) {
        DisablePersistence = other.DisablePersistence;
      }
      fontInfo_.Add(other.fontInfo_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0, which marks the end of this message's input. A repeated
    /// tag 8 keeps the last value read, while each tag 18 appends one more FontInfo. Any other tag
    /// is stored in _unknownFields rather than dropped.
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
            DisablePersistence = input.ReadBool();
            break;
          }
          case 18: {
            fontInfo_.AddEntriesFrom(ref input, _repeated_fontInfo_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

/*
 * FontInfo: the face name of one font a printer or client offers.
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
  /// Message carrying one optional string at field 1. It has no bit field, because presence is
  /// simply faceName_ being non-null.
  /// </summary>
  public sealed class FontInfo : pb::IMessage<FontInfo>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<FontInfo> _parser = new pb::MessageParser<FontInfo>(() => new FontInfo());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<FontInfo> Parser { get { return _parser; } }

    /// <summary>
    /// Index 1 in the schema descriptor's message list. ClientInfo's list codec builds elements of
    /// this type through Parser.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FontInfo() {
    }

    /// <summary>
    /// Strings are immutable, so copying the reference gives an independent copy of the name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FontInfo(FontInfo other) : this() {
      faceName_ = other.faceName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public FontInfo Clone() {
      return new FontInfo(this);
    }

    /// <summary>Field number for the "faceName" field.</summary>
    public const int FaceNameFieldNumber = 1;
    private readonly static string FaceNameDefaultValue = "";

    private string faceName_;
    /// <summary>
    /// Reads as an empty string when unset. Null is rejected by CheckNotNull, so use ClearFaceName
    /// to unset. Assigning an empty string still counts as set and is written as tag 10 with length
    /// 0.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FaceName {
      get { return faceName_ ?? FaceNameDefaultValue; }
      set {
        faceName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "faceName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasFaceName {
      get { return faceName_ != null; }
    }
    /// <summary>Clears the value of the "faceName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearFaceName() {
      faceName_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as FontInfo);
    }

    /// <summary>
    /// Goes through the getter, so an unset name and an empty one compare equal. The string
    /// comparison is ordinal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(FontInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FaceName != other.FaceName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only a name that has been set contributes to the hash.
      if (HasFaceName) hash ^= FaceName.GetHashCode();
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
    /// Tag 10 is (1 &lt;&lt; 3) | 2: field 1, length-delimited, with the string encoded as UTF-8.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasFaceName) {
        output.WriteRawTag(10);
        output.WriteString(FaceName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// One tag byte plus ComputeStringSize, which counts a length varint and the UTF-8 bytes.
    /// Example: a 5-character ASCII name costs 1 + 1 + 5 = 7.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasFaceName) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FaceName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Replaces the name only when the source has one. A null source leaves this message unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(FontInfo other) {
      if (other == null) {
        return;
      }
      if (other.HasFaceName) {
        FaceName = other.FaceName;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Stops when ReadTag returns 0. Each tag 10 replaces the name, so the last one read wins.
    /// Other tags are saved in _unknownFields.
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
            FaceName = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

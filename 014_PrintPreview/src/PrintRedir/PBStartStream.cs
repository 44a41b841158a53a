/*
 * Holds the values that start a print stream and converts them to and from the protobuf wire
 * format. The strings, the bytes and the bool track whether they are set, either by a null
 * reference or by a bit in _hasBits0. Only set fields are written, sized, hashed and merged, and
 * each settings message counts as set when it is non-null. Reading goes from
 * MergeFrom(CodedInputStream) to InternalMergeFrom, and writing goes from WriteTo to
 * InternalWriteTo, so CalculateSize must match exactly what InternalWriteTo emits. Tags that are
 * not recognised are kept in _unknownFields and written back out, so a read followed by a write
 * keeps them.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace PrintRedir {

  #region Messages
  public sealed class PBStartStream : pb::IMessage<PBStartStream>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The shared parser builds a new empty instance for each parse, so parsed messages never share
    /// state.
    /// </summary>
    private static readonly pb::MessageParser<PBStartStream> _parser = new pb::MessageParser<PBStartStream>(() => new PBStartStream());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 0 records whether JobOwnerAsLocal was set, and no other bit is used.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PBStartStream> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 selects the tenth message type of the file descriptor, so this lookup depends on
      // the order of messages in that descriptor.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PBStartStream() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PBStartStream(PBStartStream other) : this() {
      _hasBits0 = other._hasBits0;
      // Strings and ByteString are immutable, so copying their references still gives an
      // independent copy, while the two settings messages are mutable and are cloned deeply.
      docName_ = other.docName_;
      userName_ = other.userName_;
      devMode_ = other.devMode_;
      ps_ = other.ps_ != null ? other.ps_.Clone() : null;
      linuxPs_ = other.linuxPs_ != null ? other.linuxPs_.Clone() : null;
      jobOwnerAsLocal_ = other.jobOwnerAsLocal_;
      // The unknown fields are cloned as well, so later merges into the copy leave the source
      // untouched.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PBStartStream Clone() {
      return new PBStartStream(this);
    }

    /// <summary>Field number for the "docName" field.</summary>
    public const int DocNameFieldNumber = 1;
    private readonly static string DocNameDefaultValue = "";

    private string docName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string DocName {
      // An unset field reads as the default, so only HasDocName tells unset apart from a value
      // equal to the default.
      get { return docName_ ?? DocNameDefaultValue; }
      set {
        // Null is rejected with an exception, so use ClearDocName to unset the field.
        docName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "docName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDocName {
      get { return docName_ != null; }
    }
    /// <summary>Clears the value of the "docName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDocName() {
      // Null marks the field as unset: HasDocName becomes false and InternalWriteTo omits the
      // field.
      docName_ = null;
    }

    /// <summary>Field number for the "userName" field.</summary>
    public const int UserNameFieldNumber = 2;
    private readonly static string UserNameDefaultValue = "";

    private string userName_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string UserName {
      get { return userName_ ?? UserNameDefaultValue; }
      set {
        // Same rule as DocName: a null value throws, and ClearUserName is the way to unset.
        userName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "userName" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasUserName {
      get { return userName_ != null; }
    }
    /// <summary>Clears the value of the "userName" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearUserName() {
      userName_ = null;
    }

    /// <summary>Field number for the "devMode" field.</summary>
    public const int DevModeFieldNumber = 3;
    private readonly static pb::ByteString DevModeDefaultValue = pb::ByteString.Empty;

    private pb::ByteString devMode_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString DevMode {
      // An unset DevMode reads as ByteString.Empty and never as null.
      get { return devMode_ ?? DevModeDefaultValue; }
      set {
        devMode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the "devMode" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasDevMode {
      get { return devMode_ != null; }
    }
    /// <summary>Clears the value of the "devMode" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearDevMode() {
      devMode_ = null;
    }

    /// <summary>Field number for the "ps" field.</summary>
    public const int PsFieldNumber = 4;
    /// <summary>
    /// There is no separate presence flag here, because null itself means absent and every check in
    /// this class tests ps_ against null.
    /// </summary>
    private global::PrintRedir.PrinterSetting ps_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.PrinterSetting Ps {
      get { return ps_; }
      set {
        ps_ = value;
      }
    }

    /// <summary>Field number for the "linuxPs" field.</summary>
    public const int LinuxPsFieldNumber = 5;
    /// <summary>
    /// Works like Ps: null means absent, and the setter accepts null to remove the settings.
    /// </summary>
    private global::PrintRedir.LinuxPrinterSetting linuxPs_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::PrintRedir.LinuxPrinterSetting LinuxPs {
      get { return linuxPs_; }
      set {
        linuxPs_ = value;
      }
    }

    /// <summary>Field number for the "jobOwnerAsLocal" field.</summary>
    public const int JobOwnerAsLocalFieldNumber = 6;
    private readonly static bool JobOwnerAsLocalDefaultValue = false;

    private bool jobOwnerAsLocal_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool JobOwnerAsLocal {
      // When the bit is clear the getter returns false, so an unset field and an explicit false
      // read the same.
      get { if ((_hasBits0 & 1) != 0) { return jobOwnerAsLocal_; } else { return JobOwnerAsLocalDefaultValue; } }
      set {
        _hasBits0 |= 1;
        jobOwnerAsLocal_ = value;
      }
    }
    /// <summary>Gets whether the "jobOwnerAsLocal" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool HasJobOwnerAsLocal {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "jobOwnerAsLocal" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearJobOwnerAsLocal() {
      // Only the presence bit is cleared, and the stale jobOwnerAsLocal_ value stays hidden behind
      // the getter until the next set.
      _hasBits0 &= ~1;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as PBStartStream);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PBStartStream other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The comparison goes through the getters, so an unset field equals one explicitly set to
      // its default, even though the two serialize differently.
      if (DocName != other.DocName) return false;
      if (UserName != other.UserName) return false;
      // ByteString equality compares the contents byte by byte, not the references.
      if (DevMode != other.DevMode) return false;
      // object.Equals returns true when both sides are null, false when only one is, and otherwise
      // defers to the nested message's Equals.
      if (!object.Equals(Ps, other.Ps)) return false;
      if (!object.Equals(LinuxPs, other.LinuxPs)) return false;
      if (JobOwnerAsLocal != other.JobOwnerAsLocal) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Each set field's hash is XORed into a starting value of 1, and unset fields add nothing.
      int hash = 1;
      if (HasDocName) hash ^= DocName.GetHashCode();
      if (HasUserName) hash ^= UserName.GetHashCode();
      if (HasDevMode) hash ^= DevMode.GetHashCode();
      if (ps_ != null) hash ^= Ps.GetHashCode();
      if (linuxPs_ != null) hash ^= LinuxPs.GetHashCode();
      if (HasJobOwnerAsLocal) hash ^= JobOwnerAsLocal.GetHashCode();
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
      // WriteRawMessage routes into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasDocName) {
        // Each tag is the field number shifted left by 3, ORed with the wire type. For example, 10
        // is 1<<3|2 (length-delimited), and 48 is 6<<3|0 (varint).
        output.WriteRawTag(10);
        output.WriteString(DocName);
      }
      if (HasUserName) {
        output.WriteRawTag(18);
        output.WriteString(UserName);
      }
      if (HasDevMode) {
        output.WriteRawTag(26);
        output.WriteBytes(DevMode);
      }
      if (ps_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(Ps);
      }
      if (linuxPs_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(LinuxPs);
      }
      if (HasJobOwnerAsLocal) {
        output.WriteRawTag(48);
        output.WriteBool(JobOwnerAsLocal);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after all known fields, in the order they were collected.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (HasDocName) {
        // Each tag costs one byte because every field number is below 16, and ComputeStringSize
        // already includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DocName);
      }
      if (HasUserName) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(UserName);
      }
      if (HasDevMode) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(DevMode);
      }
      if (ps_ != null) {
        // ComputeMessageSize covers the nested message's length prefix plus its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Ps);
      }
      if (linuxPs_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LinuxPs);
      }
      if (HasJobOwnerAsLocal) {
        // One byte goes to tag 48 and one to the bool, which always encodes as a single varint
        // byte.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PBStartStream other) {
      // Merging from null is a no-op.
      if (other == null) {
        return;
      }
      if (other.HasDocName) {
        // Going through the setter keeps the null check and makes the field count as set.
        DocName = other.DocName;
      }
      if (other.HasUserName) {
        UserName = other.UserName;
      }
      if (other.HasDevMode) {
        DevMode = other.DevMode;
      }
      if (other.ps_ != null) {
        // The other message is merged into the existing nested message rather than replacing it,
        // so fields that only this side has survive. For example, values already read into Ps are
        // kept when other.Ps sets different fields.
        if (ps_ == null) {
          Ps = new global::PrintRedir.PrinterSetting();
        }
        Ps.MergeFrom(other.Ps);
      }
      if (other.linuxPs_ != null) {
        if (linuxPs_ == null) {
          LinuxPs = new global::PrintRedir.LinuxPrinterSetting();
        }
        LinuxPs.MergeFrom(other.LinuxPs);
      }
      if (other.HasJobOwnerAsLocal) {
        JobOwnerAsLocal = other.JobOwnerAsLocal;
      }
      // UnknownFieldSet.MergeFrom combines both sets and may return a new set when this one was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // The tags mirror those in InternalWriteTo. A scalar that appears twice keeps its last
      // value, while repeated occurrences of a nested message merge into one.
      if (tag == 10) {
        DocName = input.ReadString();
        continue;
      }
      if (tag == 18) {
        UserName = input.ReadString();
        continue;
      }
      if (tag == 26) {
        DevMode = input.ReadBytes();
        continue;
      }
      if (tag == 34) {
        // The instance is created before ReadMessage so that the data merges into it, as happens
        // for repeated occurrences.
        if (ps_ == null) {
          Ps = new global::PrintRedir.PrinterSetting();
        }
        input.ReadMessage(Ps);
        continue;
      }
      if (tag == 42) {
        if (linuxPs_ == null) {
          LinuxPs = new global::PrintRedir.LinuxPrinterSetting();
        }
        input.ReadMessage(LinuxPs);
        continue;
      }
      if (tag == 48) {
        // Reading any bool also sets bit 0 through the setter, so a false read from input counts
        // as set.
        JobOwnerAsLocal = input.ReadBool();
        continue;
      }
        // Any other tag is stored in _unknownFields instead of being dropped, including a known
        // field number with an unexpected wire type.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }

  #endregion

}

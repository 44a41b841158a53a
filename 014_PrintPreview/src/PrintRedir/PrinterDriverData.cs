/*
 * PrinterDriverData: the list of driver registry values of a printer.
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
  /// Message class with one repeated field of PrinterDataKey messages, field number 1. It keeps any
  /// fields it does not recognise, so they are written out again unchanged.
  /// </summary>
  public sealed class PrinterDriverData : pb::IMessage<PrinterDriverData>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser makes a new empty instance through the factory for every parse and then merges
    /// the input into it.
    /// </summary>
    private static readonly pb::MessageParser<PrinterDriverData> _parser = new pb::MessageParser<PrinterDriverData>(() => new PrinterDriverData());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so every use below checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<PrinterDriverData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 8 is this message's position in the message types of the PrintRedirReflection file
      // descriptor. It has to match the order of the messages in that descriptor.
      get { return global::PrintRedir.PrintRedirReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDriverData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDriverData(PrinterDriverData other) : this() {
      // Clone gives the copy its own list, so adding or removing keys on one instance does not
      // change the other.
      dataKey_ = other.dataKey_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public PrinterDriverData Clone() {
      return new PrinterDriverData(this);
    }

    /// <summary>Field number for the "dataKey" field.</summary>
    public const int DataKeyFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (field number 1 &lt;&lt; 3) | wire type 2, the length-delimited type used for
    /// embedded messages: 1 * 8 + 2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<global::PrintRedir.PrinterDataKey> _repeated_dataKey_codec
        = pb::FieldCodec.ForMessage(10, global::PrintRedir.PrinterDataKey.Parser);
    /// <summary>
    /// Readonly and created once. Callers change its contents through DataKey, parsing and
    /// MergeFrom add to it, and the list itself is never replaced.
    /// </summary>
    private readonly pbc::RepeatedField<global::PrintRedir.PrinterDataKey> dataKey_ = new pbc::RepeatedField<global::PrintRedir.PrinterDataKey>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::PrintRedir.PrinterDataKey> DataKey {
      get { return dataKey_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as PrinterDriverData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(PrinterDriverData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The lists are compared element by element in order. The static Equals on the unknown
      // fields treats two nulls as equal.
      if(!dataKey_.Equals(other.dataKey_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XOR of the list hash and, when present, the unknown-field hash, so it agrees with Equals.
      int hash = 1;
      hash ^= dataKey_.GetHashCode();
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
      // WriteRawMessage calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes each element as tag 10, then a length, then its bytes. An empty list writes
      // nothing.
      dataKey_.WriteTo(ref output, _repeated_dataKey_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // Has to count exactly the bytes that InternalWriteTo writes, because a parent message uses
      // this size as the length prefix.
      size += dataKey_.CalculateSize(_repeated_dataKey_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(PrinterDriverData other) {
      if (other == null) {
        return;
      }
      // Appends rather than replaces: merging a message with 2 keys into one with 3 keys leaves 5.
      dataKey_.Add(other.dataKey_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of this message's input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are stored rather than dropped, so they survive being serialised again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each occurrence of tag 10 adds one element, so repeated entries collect in the order
            // they were read.
            dataKey_.AddEntriesFrom(ref input, _repeated_dataKey_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code

#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace PrintRedir {

  /// <summary>Holder for reflection information generated from printRedir.proto</summary>
  public static partial class PrintRedirReflection {

    #region Descriptor
    /// <summary>File descriptor for printRedir.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Only returns the field and does no work of its own. Because the static constructor always
      // finishes before this getter can run, the getter never returns the field's default null. If
      // construction failed, reading this property throws TypeInitializationException instead of
      // returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned in just one place, the static constructor, and never changed afterwards. Every
    /// reader of Descriptor in the process therefore shares this one instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per type and serializes concurrent first accesses, so no locking
    /// is needed. The steps are ordered because FromGeneratedCode needs the raw descriptor bytes,
    /// and those exist only after the base64 text is decoded.
    /// </summary>
    static PrintRedirReflection() {
      // The string is split into many literal chunks only to keep source lines short. Concat joins
      // them back into one base64 string before decoding, so any chunk that is edited, dropped or
      // reordered corrupts the bytes. Malformed base64 throws FormatException here, and that
      // exception leaves the whole class unusable for the rest of the process.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBwcmludFJlZGlyLnByb3RvEgpQcmludFJlZGlyIkAKB0RldkNhcHMSEwoL",
            "cXVlcnlSZXN1bHQYASACKA0SEgoKcXVlcnlDYXBJZBgCIAIoDRIMCgRkYXRh",
            "GAMgAigMIhwKCEZvbnRJbmZvEhAKCGZhY2VOYW1lGAEgAigJIswCChtDaHJv",
            "bWVDbGllbnRQcmludGVyU2V0dGluZ3MSEQoJcGFwZXJOYW1lGAEgASgMEhMK",
            "C3BhcGVyU291cmNlGAIgASgMEhEKCW51cExheW91dBgDIAEoDBIyCgtvcmll",
            "bnRhdGlvbhgEIAEoDjIdLlByaW50UmVkaXIub3JpZW50YXRpb25PcHRpb24S",
            "KgoHcGFnZVNldBgFIAEoDjIZLlByaW50UmVkaXIucGFnZVNldE9wdGlvbhIo",
            "CgZkdXBsZXgYBiABKA4yGC5QcmludFJlZGlyLmR1cGxleE9wdGlvbhIOCgZj",
            "b3BpZXMYByABKA0SCwoDbnVwGAggASgNEgwKBHhSZXMYCSABKA0SDAoEeVJl",
            "cxgKIAEoDRINCgVjb2xvchgLIAEoCBIPCgdjb2xsYXRlGAwgASgIEg8KB3Jl",
            "dmVyc2UYDSABKAgikgIKE0xpbnV4UHJpbnRlclNldHRpbmcSDgoGY29waWVz",
            "GAEgAigNEg0KBWNvbG9yGAIgAigIEigKBmR1cGxleBgDIAIoDjIYLlByaW50",
            "UmVkaXIuZHVwbGV4T3B0aW9uEjIKC29yaWVudGF0aW9uGAQgAigOMh0uUHJp",
            "bnRSZWRpci5vcmllbnRhdGlvbk9wdGlvbhIQCghwYWdlU2l6ZRgFIAIoDRIL",
            "CgNudXAYBiACKA0SEQoJbnVwTGF5b3V0GAcgAigMEg8KB2NvbGxhdGUYCCAC",
            "KAgSDwoHcmV2ZXJzZRgJIAIoCBIqCgdwYWdlU2V0GAogAigOMhkuUHJpbnRS",
            "ZWRpci5wYWdlU2V0T3B0aW9uIlwKDlByaW50ZXJTZXR0aW5nEhgKEG51cFBh",
            "Z2VzUGVyU2hlZXQYASABKAUSEQoJbnVwTGF5b3V0GAIgASgMEg4KBnN0YXBs",
            "ZRgDIAEoDBINCgVwdW5jaBgEIAEoDCKGBgoLUHJpbnRlckluZm8SEwoLcHJp",
            "bnRlck5hbWUYASACKAwSEQoJcHJpbnRlcklkGAIgAigFEhIKCmRlZkRldk1v",
            "ZGUYAyABKAwSFgoOcGVyVXNlckRldk1vZGUYBCABKAwSJAoHZGV2Q2FwcxgF",
            "IAMoCzITLlByaW50UmVkaXIuRGV2Q2FwcxIYChBpc0RlZmF1bHRQcmludGVy",
            "GAYgASgIEhIKCmRyaXZlck5hbWUYByABKAwSEQoJcHJvY2Vzc29yGAggASgM",
            "EhAKCGRhdGFUeXBlGAkgASgMEhIKCnBwZENvbnRlbnQYCiABKAwSCgoCaXAY",
            "CyABKAwSDAoEcG9ydBgMIAEoBRILCgNvcHQYDSABKAkSEgoKdmVuZG9yTmFt",
            "ZRgOIAEoDBIOCgZob3N0SWQYDyABKAkSJgoIZm9udEluZm8YECADKAsyFC5Q",
            "cmludFJlZGlyLkZvbnRJbmZvEhoKEmVuYWJsZURydkRhdGFRdWVyeRgRIAEo",
            "CBIXCg9jdXBzcHJpbnRlcmNhcHMYEiABKAUSFwoPcHJpbnRlclBsYXRmb3Jt",
            "GBMgASgFEjUKEWRlZlByaW50ZXJTZXR0aW5nGBQgASgLMhouUHJpbnRSZWRp",
            "ci5QcmludGVyU2V0dGluZxIVCg1mZWF0dXJlQml0bWFwGBUgASgEEhMKC2hv",
            "c3RWZXJzaW9uGBYgASgNEhsKE2lzRmlyc3RSb3VuZFByaW50ZXIYFyABKAgS",
            "DQoFcXVldWUYGCABKAwSFgoOcHJpbnRlckNvbW1lbnQYGSABKAwSFwoPcHJp",
            "bnRlckxvY2F0aW9uGBogASgMEhIKCnNlcnZlck5hbWUYGyABKAwSFAoMcHJp",
            "bnRDYXBzWE1MGBwgASgMEkwKG2Nocm9tZUNsaWVudFByaW50ZXJTZXR0aW5n",
            "cxgdIAEoCzInLlByaW50UmVkaXIuQ2hyb21lQ2xpZW50UHJpbnRlclNldHRp",
            "bmdzEh0KFWlzUG9zdHNjcmlwdFN1cHBvcnRlZBgeIAEoCCJQCgpDbGllbnRJ",
            "bmZvEhoKEmRpc2FibGVQZXJzaXN0ZW5jZRgBIAIoCBImCghmb250SW5mbxgC",
            "IAMoCzIULlByaW50UmVkaXIuRm9udEluZm8ifAoOUHJpbnRlckRhdGFLZXkS",
            "DwoHa2V5TmFtZRgBIAIoDBIRCgl2YWx1ZU5hbWUYAiACKAwSFQoNdmFsdWVO",
            "YW1lU2l6ZRgDIAIoBRIPCgdrZXlUeXBlGAQgAigFEgwKBGRhdGEYBSACKAwS",
            "EAoIZGF0YVNpemUYBiACKAUiQAoRUHJpbnRlckRyaXZlckRhdGESKwoHZGF0",
            "YUtleRgBIAMoCzIaLlByaW50UmVkaXIuUHJpbnRlckRhdGFLZXkitgEKDVBC",
            "U3RhcnRTdHJlYW0SDwoHZG9jTmFtZRgBIAIoCRIQCgh1c2VyTmFtZRgCIAEo",
            "CRIPCgdkZXZNb2RlGAMgASgMEiYKAnBzGAQgASgLMhouUHJpbnRSZWRpci5Q",
            "cmludGVyU2V0dGluZxIwCgdsaW51eFBzGAUgASgLMh8uUHJpbnRSZWRpci5M",
            "aW51eFByaW50ZXJTZXR0aW5nEhcKD2pvYk93bmVyQXNMb2NhbBgGIAEoCCLQ",
            "AgoHUERGTWV0YRIRCglwcmludGVySWQYASABKAUSEQoJcGFwZXJOYW1lGAIg",
            "ASgJEhAKCHVzZXJOYW1lGAMgASgJEg8KB2RvY05hbWUYBCABKAkSEAoIZmls",
            "ZVNpemUYBSABKAUSDgoGY29waWVzGAYgASgFEjIKC29yaWVudGF0aW9uGAcg",
            "ASgOMh0uUHJpbnRSZWRpci5vcmllbnRhdGlvbk9wdGlvbhImCgVjb2xvchgI",
            "IAEoDjIXLlByaW50UmVkaXIuY29sb3JPcHRpb24SKAoGZHVwbGV4GAkgASgO",
            "MhguUHJpbnRSZWRpci5kdXBsZXhPcHRpb24SEgoKcGFwZXJXaWR0aBgKIAEo",
            "BRITCgtwYXBlckhlaWdodBgLIAEoBRIMCgRYUmVzGAwgASgFEgwKBFlSZXMY",
            "DSABKAUSDwoHY29sbGF0ZRgOIAEoCCooCgtjb2xvck9wdGlvbhIOCgptb25v",
            "Y2hyb21lEAESCQoFY29sb3IQAio4CgxkdXBsZXhPcHRpb24SCgoGc2ltcGxl",
            "EAESDgoKaG9yaXpvbnRhbBACEgwKCHZlcnRpY2FsEAMqXQoRb3JpZW50YXRp",
            "b25PcHRpb24SDAoIcG9ydHJhaXQQABINCglsYW5kc2NhcGUQARIUChByZXZl",
            "cnNlX3BvcnRyYWl0EAISFQoRcmV2ZXJzZV9sYW5kc2NhcGUQAyo+Cg1wYWdl",
            "U2V0T3B0aW9uEg0KCWFsbFNoZWV0cxAAEg4KCmV2ZW5TaGVldHMQARIOCgpv",
            "ZGRTaGVldGVzEAI="));
      // The empty array means this schema depends on no other descriptor files. The enum list
      // (colorOption, duplexOption, orientationOption, pageSetOption) and the message list are
      // matched to the entries inside the decoded bytes by position, not by name. For that reason
      // both the order and the count must stay in step with the bytes. Each message entry pairs
      // the CLR type with its Parser and with the property names of its fields in field order. For
      // example, DevCaps supplies three names and PDFMeta fourteen, one for each of their fields.
      // The three trailing nulls on each entry mean that type declares no oneofs, nested enums or
      // nested message types. A type or name list that does not match the bytes makes construction
      // fail, or maps a field to the wrong property, the next time the descriptor is built.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::PrintRedir.colorOption), typeof(global::PrintRedir.duplexOption), typeof(global::PrintRedir.orientationOption), typeof(global::PrintRedir.pageSetOption), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.DevCaps), global::PrintRedir.DevCaps.Parser, new[]{ "QueryResult", "QueryCapId", "Data" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.FontInfo), global::PrintRedir.FontInfo.Parser, new[]{ "FaceName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.ChromeClientPrinterSettings), global::PrintRedir.ChromeClientPrinterSettings.Parser, new[]{ "PaperName", "PaperSource", "NupLayout", "Orientation", "PageSet", "Duplex", "Copies", "Nup", "XRes", "YRes", "Color", "Collate", "Reverse" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.LinuxPrinterSetting), global::PrintRedir.LinuxPrinterSetting.Parser, new[]{ "Copies", "Color", "Duplex", "Orientation", "PageSize", "Nup", "NupLayout", "Collate", "Reverse", "PageSet" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PrinterSetting), global::PrintRedir.PrinterSetting.Parser, new[]{ "NupPagesPerSheet", "NupLayout", "Staple", "Punch" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PrinterInfo), global::PrintRedir.PrinterInfo.Parser, new[]{ "PrinterName", "PrinterId", "DefDevMode", "PerUserDevMode", "DevCaps", "IsDefaultPrinter", "DriverName", "Processor", "DataType", "PpdContent", "Ip", "Port", "Opt", "VendorName", "HostId", "FontInfo", "EnableDrvDataQuery", "Cupsprintercaps", "PrinterPlatform", "DefPrinterSetting", "FeatureBitmap", "HostVersion", "IsFirstRoundPrinter", "Queue", "PrinterComment", "PrinterLocation", "ServerName", "PrintCapsXML", "ChromeClientPrinterSettings", "IsPostscriptSupported" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.ClientInfo), global::PrintRedir.ClientInfo.Parser, new[]{ "DisablePersistence", "FontInfo" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PrinterDataKey), global::PrintRedir.PrinterDataKey.Parser, new[]{ "KeyName", "ValueName", "ValueNameSize", "KeyType", "Data", "DataSize" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PrinterDriverData), global::PrintRedir.PrinterDriverData.Parser, new[]{ "DataKey" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PBStartStream), global::PrintRedir.PBStartStream.Parser, new[]{ "DocName", "UserName", "DevMode", "Ps", "LinuxPs", "JobOwnerAsLocal" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::PrintRedir.PDFMeta), global::PrintRedir.PDFMeta.Parser, new[]{ "PrinterId", "PaperName", "UserName", "DocName", "FileSize", "Copies", "Orientation", "Color", "Duplex", "PaperWidth", "PaperHeight", "XRes", "YRes", "Collate" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code

/*
 * The Win32 printing structures and flags the preview passes to and reads from the print calls.
 * DEVMODE is the Unicode DEVMODEW, 220 bytes without driver-extra data, in its documented field
 * order, so that it can be marshalled to and from the bytes of a print job or a printer driver.
 */
using System;
using System.Runtime.InteropServices;

namespace PrintPreview
{
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   struct DEVMODE
   {
      public const uint DM_PAPERWIDTH = DM.DM_PAPERWIDTH;
      public const uint DM_PAPERLENGTH = DM.DM_PAPERLENGTH;

      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string dmDeviceName;
      public short dmSpecVersion;
      public short dmDriverVersion;
      public short dmSize;
      public short dmDriverExtra;
      public uint dmFields;
      public short dmOrientation;
      public short dmPaperSize;
      public short dmPaperLength;
      public short dmPaperWidth;
      public short dmScale;
      public short dmCopies;
      public short dmDefaultSource;
      public short dmPrintQuality;
      public short dmColor;
      public short dmDuplex;
      public short dmYResolution;
      public short dmTTOption;
      public short dmCollate;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string dmFormName;
      public short dmLogPixels;
      public uint dmBitsPerPel;
      public uint dmPelsWidth;
      public uint dmPelsHeight;
      public uint dmNup;
      public uint dmDisplayFrequency;
      public uint dmICMMethod;
      public uint dmICMIntent;
      public uint dmMediaType;
      public uint dmDitherType;
      public uint dmReserved1;
      public uint dmReserved2;
      public uint dmPanningWidth;
      public uint dmPanningHeight;
   }

   /// <summary>The dmFields bits: each tells that the DEVMODE field of that name holds a setting.</summary>
   static class DM
   {
      public const uint DM_ORIENTATION = 0x00000001;
      public const uint DM_PAPERSIZE = 0x00000002;
      public const uint DM_PAPERLENGTH = 0x00000004;
      public const uint DM_PAPERWIDTH = 0x00000008;
      public const uint DM_SCALE = 0x00000010;
      public const uint DM_COPIES = 0x00000100;
      public const uint DM_DEFAULTSOURCE = 0x00000200;
      public const uint DM_PRINTQUALITY = 0x00000400;
      public const uint DM_COLOR = 0x00000800;
      public const uint DM_DUPLEX = 0x00001000;
      public const uint DM_YRESOLUTION = 0x00002000;
      public const uint DM_COLLATE = 0x00008000;
   }

   /// <summary>PRINTER_DEFAULTSW: data type, DEVMODE and access asked for when a printer is opened.</summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   struct PRINTER_DEFAULTS
   {
      public IntPtr pDatatype;
      public IntPtr pDevMode;
      public int DesiredAccess;
   }
}

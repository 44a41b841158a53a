using System.Drawing.Imaging;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using PrintRedir;

namespace PrintPreview
{
   enum ZoomMode
   {
      ActualSize,
      FullPage,
      PageWidth,
      TwoPages,
      Custom
   }

   /// <summary>
   /// Sequential layout with Pack = 4 fixes the field order and offsets, so the header is five
   /// 4-byte fields, 20 bytes in all, read in this order.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 4)]
   struct StreamHeader
   {
      [MarshalAs(UnmanagedType.I4)]
      public int flag;
      [MarshalAs(UnmanagedType.I4)]
      public int type;
      [MarshalAs(UnmanagedType.U4)]
      public uint printerId;
      [MarshalAs(UnmanagedType.U4)]
      public uint jobId;
      [MarshalAs(UnmanagedType.U4)]
      public uint dataSize;
   }

   /// <summary>
   /// Default sequential layout: a U4 record type followed by a U4 size, 8 bytes.
   /// </summary>
   struct EMR
   {
      [MarshalAs(UnmanagedType.U4)]
      public uint type;
      [MarshalAs(UnmanagedType.U4)]
      public uint size;
   }
}

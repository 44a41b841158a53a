/*
 * Holds font records for native interop: FontData bundles a native font handle with a byte buffer
 * and a byte count kept separately from the array.
 */
using System;
using System.Runtime.InteropServices;

namespace PrintPreview
{
    public struct FontData
    {
        public IntPtr hFont;
        public Byte[] data;
        public int dataSize;
        
        public FontData(IntPtr handle, Byte[] arrData, int size)
        {        
            hFont = handle;
            data = arrData;
            dataSize = size;
        }
    }
    /// <summary>
    /// Size = 8 equals the two 4-byte unsigned fields, so the marshalled struct has no extra
    /// padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Size = 8)]
    struct UniversalFontID
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint checkSum;
        [MarshalAs(UnmanagedType.U4)]
        public uint Index;
    }
}

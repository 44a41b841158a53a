using System;
using System.Runtime.InteropServices;

namespace EvteTo.Elbelix.Client.SDK.Utils
{
    /// <summary>Text conversions for strings the native layer hands over.</summary>
    internal static unsafe class NativeText
    {
        /// <summary>A null-terminated UTF-8 string as a .NET string; null for a null pointer.</summary>
        public static string FromUtf8(sbyte* value)
        {
            return Marshal.PtrToStringUTF8((IntPtr) value);
        }
    }
}

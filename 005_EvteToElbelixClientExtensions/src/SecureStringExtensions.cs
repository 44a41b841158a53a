/*
 * Converts secrets between SecureString, plain strings and UTF-16 byte arrays, and compares two
 * SecureStrings by content. Unmanaged copies made through Marshal are zeroed and freed in finally
 * blocks. The returned plain strings and byte arrays are ordinary managed memory.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class SecureStringExtensions
    {
        public static string? ToPlainString(this SecureString? secureString)
        {
            if (secureString == null)
            {
                return null;
            }
            // The password property of NetworkCredential exposes the SecureString as plain text.
            var networkCredential = new NetworkCredential(string.Empty, secureString);
            return networkCredential?.Password;
        }



        /// <summary>
        /// An empty string gives an empty SecureString, not null.
        /// </summary>
        public static SecureString? ToSecureString(this string? plainString)
        {
            if (plainString == null)
            {
                return null;
            }

            var secureString = new SecureString();
            var passwordChars = plainString.ToCharArray();
            foreach (var passwordChar in passwordChars)
            {
                secureString.AppendChar(passwordChar);
            }
            return secureString;
        }

        public static byte[]? GetBytes(this SecureString? secureString)
        {
            // An empty SecureString gives null rather than an empty array.
            if (secureString == null || secureString.Length == 0)
            {
                return null;
            }
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                // The unmanaged copy is UTF-16, two bytes per char, so "ab" becomes 4 bytes.
                var byteArray = new byte[secureString.Length * 2];
                for (var i = 0; i < byteArray.Length; i++)
                {
                    byteArray[i] = Marshal.ReadByte(ptr, i);
                }

                return byteArray;
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        /// <summary>
        /// A null array throws on Length inside the try and is caught, so it returns null; an array
        /// from GetBytes converts back to the same characters.
        /// </summary>
        public static SecureString? GetSecureString(this byte[] bytes)
        {
            try
            {
                if (bytes.Length == 0)
                {
                    return null;
                }

                return Encoding.Unicode.GetString(bytes).ToSecureString();

            }
            catch
            {
                return null;
            }
        }

        public static bool EqualsTo(this SecureString? ss1, SecureString? ss2)
        {
            // Also covers both being null.
            if (ReferenceEquals(ss1, ss2))
            {
                return true;
            }
            if (ss1 == null || ss2 == null)
            {
                return false;
            }

            var bstr1 = IntPtr.Zero;
            var bstr2 = IntPtr.Zero;
            try
            {
                bstr1 = Marshal.SecureStringToBSTR(ss1);
                bstr2 = Marshal.SecureStringToBSTR(ss2);
                // A BSTR stores its length in bytes in the four bytes before the pointer, so the
                // loop compares bytes; "ab" has length 4.
                var length1 = Marshal.ReadInt32(bstr1, -4);
                var length2 = Marshal.ReadInt32(bstr2, -4);
                if (length1 == length2)
                {
                    for (var x = 0; x < length1; ++x)
                    {
                        var b1 = Marshal.ReadByte(bstr1, x);
                        var b2 = Marshal.ReadByte(bstr2, x);
                        // Returning early still runs the finally block, so both copies are zeroed.
                        if (b1 != b2) return false;
                    }
                }
                else return false;
            }
            finally
            {
                // The guards handle a failure in the second conversion, which leaves bstr2 at
                // zero.
                if (bstr1 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(bstr1);
                if (bstr2 != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(bstr2);
            }
            return true;
        }
    }
}

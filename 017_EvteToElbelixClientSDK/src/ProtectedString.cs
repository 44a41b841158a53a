/*
 * Copies a zero-terminated native UTF-8 string into a SecureString, decoding it byte by byte so
 * that no managed copy of the text is made. op_Implicit hands out that SecureString, and disposing
 * clears it.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace EvteTo.Elbelix.Client.SDK
{
    /// <summary>
    /// Provides a disposable object that will protect the given string pointer
    /// when the pointer is not needed anymore.
    /// </summary>
    /// <remarks>ATTENTION!!!
    /// You should free the internal buffer allocated for the string as early as possible!!!
    /// </remarks>
    internal class ProtectedString : IDisposable
    {
        private SecureString mString;

        public unsafe ProtectedString(sbyte* @string)
        {
            mString = new SecureString();

            // A null pointer is not an error: it leaves an empty SecureString.
            if (@string != null)
            {
                var decoder = System.Text.Encoding.UTF8.GetDecoder();
                char* chars = stackalloc char[2];
                for (uint i = 0; i < (uint)StrLen(@string); i++)
                {
                    int count = decoder.GetChars((byte*)(@string + i), 1, chars, 2, false);
                    for (int k = 0; k < count; k++)
                        mString.AppendChar(chars[k]);
                }
            }
        }

        private static unsafe int StrLen(sbyte* @string)
        {
            sbyte* end = @string;
            // Counts bytes up to the first zero byte, so "ab" followed by a zero gives 2 and an
            // immediate zero gives 0.
            while (*end != 0)
                end++;
            return (int)(end - @string);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an explicit Dispose() call clears the characters.
            if (disposing)
                Clear();
        }

        private void Clear()
        {
            mString.Clear();
        }

        #region IDisposable interface members

        [SpecialName]
        public SecureString op_Implicit() => mString;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

/*
 * Mirrors the native shell file-information record so it can be passed to and read back from
 * native code: an icon handle, an icon index, attribute bits and two inline UTF-16 text buffers of
 * 260 and 80 characters. Each nested buffer struct declares its characters as consecutive fields,
 * so the record has a fixed size with no references. Span, indexer, copy, compare and string
 * members all work directly over that storage. Text read back stops at the first null or at the
 * buffer end, and text assigned in is copied with the rest left zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Windows.Win32.UI.Shell;

public struct SHFILEINFOW
{
    public Windows.Win32.UI.WindowsAndMessaging.HICON hIcon;
    public int iIcon;
    public uint dwAttributes;
    public SHFILEINFOW.__char_260 szDisplayName;
    public SHFILEINFOW.__char_80 szTypeName;

    /// <summary>
    /// Sequential layout keeps _0 through _259 contiguous and in declaration order, and Unicode
    /// makes each char two bytes; AsSpan and the pointer loops below depend on this.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct __char_260
    {
        /// <summary>
        /// The count and order of these fields must stay at exactly 260, since every member
        /// hard-codes that length.
        /// </summary>
        public char _0, _1, _2, _3, _4, _5, _6, _7, _8, _9;
        public char _10, _11, _12, _13, _14, _15, _16, _17, _18, _19;
        public char _20, _21, _22, _23, _24, _25, _26, _27, _28, _29;
        public char _30, _31, _32, _33, _34, _35, _36, _37, _38, _39;
        public char _40, _41, _42, _43, _44, _45, _46, _47, _48, _49;
        public char _50, _51, _52, _53, _54, _55, _56, _57, _58, _59;
        public char _60, _61, _62, _63, _64, _65, _66, _67, _68, _69;
        public char _70, _71, _72, _73, _74, _75, _76, _77, _78, _79;
        public char _80, _81, _82, _83, _84, _85, _86, _87, _88, _89;
        public char _90, _91, _92, _93, _94, _95, _96, _97, _98, _99;
        public char _100, _101, _102, _103, _104, _105, _106, _107, _108, _109;
        public char _110, _111, _112, _113, _114, _115, _116, _117, _118, _119;
        public char _120, _121, _122, _123, _124, _125, _126, _127, _128, _129;
        public char _130, _131, _132, _133, _134, _135, _136, _137, _138, _139;
        public char _140, _141, _142, _143, _144, _145, _146, _147, _148, _149;
        public char _150, _151, _152, _153, _154, _155, _156, _157, _158, _159;
        public char _160, _161, _162, _163, _164, _165, _166, _167, _168, _169;
        public char _170, _171, _172, _173, _174, _175, _176, _177, _178, _179;
        public char _180, _181, _182, _183, _184, _185, _186, _187, _188, _189;
        public char _190, _191, _192, _193, _194, _195, _196, _197, _198, _199;
        public char _200, _201, _202, _203, _204, _205, _206, _207, _208, _209;
        public char _210, _211, _212, _213, _214, _215, _216, _217, _218, _219;
        public char _220, _221, _222, _223, _224, _225, _226, _227, _228, _229;
        public char _230, _231, _232, _233, _234, _235, _236, _237, _238, _239;
        public char _240, _241, _242, _243, _244, _245, _246, _247, _248, _249;
        public char _250, _251, _252, _253, _254, _255, _256, _257, _258, _259;

        public readonly int Length => 260;

        /// <summary>
        /// Returns a reference into this struct's own storage, so writes change the buffer in
        /// place; an index outside 0 to 259 throws from the span.
        /// </summary>
        public ref char this[int index] => ref AsSpan()[index];

        /// <summary>
        /// Treats the fields as one 260-element array starting at _0, so the span stays valid only
        /// while this struct value does.
        /// </summary>
        public Span<char> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 260);

        /// <summary>
        /// Copies the first length characters; a negative length copies nothing, and a target
        /// shorter than length throws partway through after earlier characters are written.
        /// </summary>
        public readonly unsafe void CopyTo(Span<char> target, int length = 260)
        {
            if (length > 260)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            // Reads through a pinned pointer because AsSpan is not a readonly member and cannot be
            // called here without copying the struct.
            fixed (char* source = &_0)
            {
                for (int i = 0; i < length; i++)
                {
                    target[i] = source[i];
                }
            }
        }

        public readonly char[] ToArray(int length = 260)
        {
            if (length > 260)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            // A negative length reaches this allocation and throws OverflowException.
            char[] result = new char[length];
            CopyTo(result, length);
            return result;
        }

        /// <summary>
        /// Matches when the buffer holds value's characters followed only by nulls: a buffer
        /// holding "abc" equals "abc" and "abc\0", but not "ab", because index 2 holds 'c'. Only
        /// the first 260 characters of a longer value are compared.
        /// </summary>
        public readonly unsafe bool Equals(ReadOnlySpan<char> value)
        {
            fixed (char* source = &_0)
            {
                int compared = Math.Min(value.Length, 260);
                for (int i = 0; i < compared; i++)
                {
                    if (source[i] != value[i])
                    {
                        return false;
                    }
                }

                for (int i = compared; i < 260; i++)
                {
                    if (source[i] != '\0')
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null string becomes an empty span, so it equals only an all-null buffer.
        /// </summary>
        public readonly bool Equals(string value) => Equals(value.AsSpan());

        /// <summary>
        /// Returns exactly length characters, including any embedded nulls, with no search for a
        /// terminator.
        /// </summary>
        public readonly unsafe string ToString(int length)
        {
            if (length < 0 || length > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "Length must be between 0 and the fixed array length.");
            }

            fixed (char* source = &_0)
            {
                return new string(source, 0, length);
            }
        }

        /// <summary>
        /// Measures up to the first null, so a buffer holding "abc" then nulls gives length 3. A
        /// buffer with no null gives all 260 characters.
        /// </summary>
        public override readonly unsafe string ToString()
        {
            int length;
            fixed (char* start = &_0)
            {
                char* end = start + Length;
                char* current = start;
                while (current < end && *current != '\0')
                {
                    current++;
                }

                length = checked((int)(current - start));
            }

            return ToString(length);
        }

        /// <summary>
        /// Routes through the span conversion, so a null string yields an all-zero buffer.
        /// </summary>
        public static implicit operator __char_260(string value) => (__char_260)value.AsSpan();

        public static implicit operator __char_260(ReadOnlySpan<char> value)
        {
            // Starting from default zero-fills the buffer, so text shorter than 260 characters
            // ends in a null. Exactly 260 leaves no terminator, and longer text makes CopyTo throw
            // ArgumentException.
            __char_260 result = default;
            value.CopyTo(result.AsSpan());
            return result;
        }
    }

    /// <summary>
    /// Same members and rules as the 260-character buffer, with 80 as the fixed length in every
    /// check, loop and span.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct __char_80
    {
        public char _0, _1, _2, _3, _4, _5, _6, _7, _8, _9;
        public char _10, _11, _12, _13, _14, _15, _16, _17, _18, _19;
        public char _20, _21, _22, _23, _24, _25, _26, _27, _28, _29;
        public char _30, _31, _32, _33, _34, _35, _36, _37, _38, _39;
        public char _40, _41, _42, _43, _44, _45, _46, _47, _48, _49;
        public char _50, _51, _52, _53, _54, _55, _56, _57, _58, _59;
        public char _60, _61, _62, _63, _64, _65, _66, _67, _68, _69;
        public char _70, _71, _72, _73, _74, _75, _76, _77, _78, _79;

        public readonly int Length => 80;

        public ref char this[int index] => ref AsSpan()[index];

        public Span<char> AsSpan() => MemoryMarshal.CreateSpan(ref _0, 80);

        public readonly unsafe void CopyTo(Span<char> target, int length = 80)
        {
            if (length > 80)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            fixed (char* source = &_0)
            {
                for (int i = 0; i < length; i++)
                {
                    target[i] = source[i];
                }
            }
        }

        public readonly char[] ToArray(int length = 80)
        {
            if (length > 80)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            char[] result = new char[length];
            CopyTo(result, length);
            return result;
        }

        public readonly unsafe bool Equals(ReadOnlySpan<char> value)
        {
            fixed (char* source = &_0)
            {
                int compared = Math.Min(value.Length, 80);
                for (int i = 0; i < compared; i++)
                {
                    if (source[i] != value[i])
                    {
                        return false;
                    }
                }

                for (int i = compared; i < 80; i++)
                {
                    if (source[i] != '\0')
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public readonly bool Equals(string value) => Equals(value.AsSpan());

        public readonly unsafe string ToString(int length)
        {
            if (length < 0 || length > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "Length must be between 0 and the fixed array length.");
            }

            fixed (char* source = &_0)
            {
                return new string(source, 0, length);
            }
        }

        public override readonly unsafe string ToString()
        {
            int length;
            fixed (char* start = &_0)
            {
                char* end = start + Length;
                char* current = start;
                while (current < end && *current != '\0')
                {
                    current++;
                }

                length = checked((int)(current - start));
            }

            return ToString(length);
        }

        public static implicit operator __char_80(string value) => (__char_80)value.AsSpan();

        /// <summary>
        /// Text of 80 characters fills the buffer with no terminating null, and anything longer
        /// throws ArgumentException.
        /// </summary>
        public static implicit operator __char_80(ReadOnlySpan<char> value)
        {
            __char_80 result = default;
            value.CopyTo(result.AsSpan());
            return result;
        }
    }
}

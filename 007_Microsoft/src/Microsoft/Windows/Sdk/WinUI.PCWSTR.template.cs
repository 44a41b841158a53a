using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{DebuggerDisplay}")]
    public readonly unsafe struct PCWSTR : IEquatable<PCWSTR>
    {
        public readonly char *Value;
        public PCWSTR(char* value) => Value = value;
        public static explicit operator char*(PCWSTR value) => value.Value;
        public static implicit operator PCWSTR(char* value) => new PCWSTR(value);
        public static implicit operator PCWSTR(PWSTR value) => new PCWSTR(value.Value);
        public bool Equals(PCWSTR other) => Value == other.Value;
        public override bool Equals(object obj) => obj is PCWSTR other && Equals(other);
        public override int GetHashCode() => (int)Value;

        public int Length
        {
            get
            {
                char* p = Value;
                if (p is not null)
                {
                    while (*p != '\0') p++;
                    return checked((int)(p - Value));
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        /// <returns><see langword="null"/> if the pointer is <c>null</c>; the string value if the pointer is valid.</returns>
        /// <remarks>The terminating null character is not included in the string returned.</remarks>
        public override string ToString()
        {
            return Value is not null ? new string(Value) : null;
        }

        /// <summary>
        /// Returns a span of this instance.
        /// </summary>
        /// <returns><see langword="default" /> if the pointer is <c>null</c>; the span if the pointer is valid.</returns>
        /// <remarks>The terminating null character is not included in the span returned.</remarks>
        public ReadOnlySpan<char> AsSpan() => Value is not null ? new ReadOnlySpan<char>(Value, Length) : default(ReadOnlySpan<char>);

        string DebuggerDisplay => ToString();
    }
}

using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly unsafe struct PWSTR : IEquatable<PWSTR>
    {
        public readonly char *Value;
        public PWSTR(char* value) => Value = value;
        public static implicit operator char*(PWSTR value) => value.Value;
        public static implicit operator PWSTR(char* value) => new PWSTR(value);
        public bool Equals(PWSTR other) => Value == other.Value;
        public override bool Equals(object obj) => obj is PWSTR other && Equals(other);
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
        public Span<char> AsSpan() => Value is not null ? new Span<char>(Value, Length) : default(Span<char>);
    }
}

/*
 * Gives handles passed to DeleteObject their own type over a single IntPtr, so it marshals as a
 * plain pointer. Equality and hashing use only that pointer.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HGDIOBJ : IEquatable<HGDIOBJ>
    {
        public readonly IntPtr Value;
        public HGDIOBJ(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HGDIOBJ value) => value.Value;
        /// <summary>
        /// Creating this type from an IntPtr must be spelled out as a cast, so it never happens by
        /// accident.
        /// </summary>
        public static explicit operator HGDIOBJ(IntPtr value) => new HGDIOBJ(value);
        public bool Equals(HGDIOBJ other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HGDIOBJ other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

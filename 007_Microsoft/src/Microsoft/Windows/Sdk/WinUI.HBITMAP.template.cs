/*
 * Gives a raw IntPtr its own handle type with the same single-pointer layout. Turning it back into
 * an IntPtr is implicit, and equality and hashing compare only the pointer.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HBITMAP : IEquatable<HBITMAP>
    {
        public readonly IntPtr Value;
        public HBITMAP(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HBITMAP value) => value.Value;
        /// <summary>
        /// Going from IntPtr to this type needs an explicit cast, so it never happens silently.
        /// </summary>
        public static explicit operator HBITMAP(IntPtr value) => new HBITMAP(value);
        public bool Equals(HBITMAP other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HBITMAP other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

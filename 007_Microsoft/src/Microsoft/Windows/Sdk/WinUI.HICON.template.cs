/*
 * Gives the handle that DestroyIcon takes its own type, stored as one IntPtr. It converts
 * implicitly back to IntPtr and compares by pointer value alone.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HICON : IEquatable<HICON>
    {
        public readonly IntPtr Value;
        public HICON(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HICON value) => value.Value;
        /// <summary>
        /// The conversion from IntPtr is explicit, so a raw pointer becomes an icon handle only by
        /// a visible cast.
        /// </summary>
        public static explicit operator HICON(IntPtr value) => new HICON(value);
        public bool Equals(HICON other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HICON other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

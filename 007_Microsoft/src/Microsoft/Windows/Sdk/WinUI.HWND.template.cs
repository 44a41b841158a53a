/*
 * Gives window handles, which most User32 imports take or return, their own type over one IntPtr.
 * It converts implicitly to IntPtr and is equal to another only when the pointers match.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HWND : IEquatable<HWND>
    {
        public readonly IntPtr Value;
        public HWND(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HWND value) => value.Value;
        /// <summary>
        /// This type is built from an IntPtr only by an explicit cast.
        /// </summary>
        public static explicit operator HWND(IntPtr value) => new HWND(value);
        public bool Equals(HWND other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HWND other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

/*
 * Gives device-context handles their own type over IntPtr. GetDC returns this type and ReleaseDC,
 * DeleteDC and GetDeviceCaps take it, and two values are equal when their pointers match.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HDC : IEquatable<HDC>
    {
        public readonly IntPtr Value;
        public HDC(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HDC value) => value.Value;
        /// <summary>
        /// An explicit cast is needed here; the opposite direction is implicit.
        /// </summary>
        public static explicit operator HDC(IntPtr value) => new HDC(value);
        public bool Equals(HDC other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HDC other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

/*
 * Gives the image-list handle that ImageList_Destroy takes its own type over one IntPtr, so it
 * cannot be swapped for other handle kinds. Two values are equal exactly when their pointers are
 * equal.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HIMAGELIST : IEquatable<HIMAGELIST>
    {
        public readonly IntPtr Value;
        public HIMAGELIST(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HIMAGELIST value) => value.Value;
        /// <summary>
        /// An explicit cast is required to turn an IntPtr into this type.
        /// </summary>
        public static explicit operator HIMAGELIST(IntPtr value) => new HIMAGELIST(value);
        public bool Equals(HIMAGELIST other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HIMAGELIST other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

/*
 * Gives a raw IntPtr its own type so that monitor handles, such as the one GetDpiForMonitor takes,
 * cannot be mixed with other handles. Equality and hashing look only at the pointer value.
 */
using System;
using System.Diagnostics;

namespace Microsoft.Windows.Sdk
{
    [DebuggerDisplay("{Value}")]
    public readonly struct HMONITOR : IEquatable<HMONITOR>
    {
        public readonly IntPtr Value;
        public HMONITOR(IntPtr value) => Value = value;
        public static implicit operator IntPtr(HMONITOR value) => value.Value;
        /// <summary>
        /// The cast must be written out, so an IntPtr becomes this type only where code asks for
        /// it.
        /// </summary>
        public static explicit operator HMONITOR(IntPtr value) => new HMONITOR(value);
        public bool Equals(HMONITOR other) => Value == other.Value;
        public override bool Equals(object obj) => obj is HMONITOR other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }
}

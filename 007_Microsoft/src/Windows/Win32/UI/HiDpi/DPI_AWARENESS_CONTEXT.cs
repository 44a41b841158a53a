using System;
using System.Diagnostics;

namespace Windows.Win32.UI.HiDpi;

/// <summary>
/// Opaque DPI awareness context. The predefined contexts are small negative pseudo-handles
/// (-1 to -5), but a context returned by the system need not equal one of them bit for bit, so
/// compare with AreDpiAwarenessContextsEqual rather than ==.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct DPI_AWARENESS_CONTEXT : IEquatable<DPI_AWARENESS_CONTEXT>
{
    public readonly IntPtr Value;
    public DPI_AWARENESS_CONTEXT(IntPtr value) => Value = value;
    public static DPI_AWARENESS_CONTEXT Null => default;
    public static implicit operator IntPtr(DPI_AWARENESS_CONTEXT value) => value.Value;
    public static explicit operator DPI_AWARENESS_CONTEXT(IntPtr value) => new DPI_AWARENESS_CONTEXT(value);
    public static bool operator ==(DPI_AWARENESS_CONTEXT left, DPI_AWARENESS_CONTEXT right) => left.Value == right.Value;
    public static bool operator !=(DPI_AWARENESS_CONTEXT left, DPI_AWARENESS_CONTEXT right) => !(left == right);
    public bool Equals(DPI_AWARENESS_CONTEXT other) => Value == other.Value;
    public override bool Equals(object obj) => obj is DPI_AWARENESS_CONTEXT other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

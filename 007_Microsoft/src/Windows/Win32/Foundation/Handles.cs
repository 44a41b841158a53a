using System;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

/// <summary>
/// Window handle; HWND.Null (zero) means no window, or the desktop where a call allows it.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HWND : IEquatable<HWND>
{
    public readonly IntPtr Value;
    public HWND(IntPtr value) => Value = value;
    public static HWND Null => default;
    public bool IsNull => Value == IntPtr.Zero;
    public static implicit operator IntPtr(HWND value) => value.Value;
    public static explicit operator HWND(IntPtr value) => new HWND(value);
    public static bool operator ==(HWND left, HWND right) => left.Value == right.Value;
    public static bool operator !=(HWND left, HWND right) => !(left == right);
    public bool Equals(HWND other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HWND other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Kernel object handle; depending on the call, failure is zero or INVALID_HANDLE_VALUE (-1).
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HANDLE : IEquatable<HANDLE>
{
    public readonly IntPtr Value;
    public HANDLE(IntPtr value) => Value = value;
    public static HANDLE Null => default;
    public bool IsNull => Value == IntPtr.Zero;
    public static implicit operator IntPtr(HANDLE value) => value.Value;
    public static explicit operator HANDLE(IntPtr value) => new HANDLE(value);
    public static bool operator ==(HANDLE left, HANDLE right) => left.Value == right.Value;
    public static bool operator !=(HANDLE left, HANDLE right) => !(left == right);
    public bool Equals(HANDLE other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HANDLE other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// The 4-byte Win32 boolean: any nonzero value is true, so it is not the 1-byte C# bool.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct BOOL : IEquatable<BOOL>
{
    public readonly int Value;
    public BOOL(int value) => Value = value;
    public BOOL(bool value) => Value = value ? 1 : 0;
    public static implicit operator bool(BOOL value) => value.Value != 0;
    public static implicit operator BOOL(bool value) => new BOOL(value);
    public static explicit operator int(BOOL value) => value.Value;
    public static explicit operator BOOL(int value) => new BOOL(value);
    public bool Equals(BOOL other) => Value == other.Value;
    public override bool Equals(object obj) => obj is BOOL other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// A status code where zero and positive values succeed (S_OK is 0) and negative values fail.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct HRESULT : IEquatable<HRESULT>
{
    public readonly int Value;
    public HRESULT(int value) => Value = value;
    public static readonly HRESULT S_OK = new HRESULT(0);
    public static readonly HRESULT S_FALSE = new HRESULT(1);
    public bool Succeeded => Value >= 0;
    public bool Failed => Value < 0;
    public static implicit operator int(HRESULT value) => value.Value;
    public static explicit operator HRESULT(int value) => new HRESULT(value);
    public static bool operator ==(HRESULT left, HRESULT right) => left.Value == right.Value;
    public static bool operator !=(HRESULT left, HRESULT right) => !(left == right);
    public bool Equals(HRESULT other) => Value == other.Value;
    public override bool Equals(object obj) => obj is HRESULT other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => string.Format("0x{0:X8}", Value);
}

/// <summary>
/// Unsigned pointer-sized message parameter.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct WPARAM : IEquatable<WPARAM>
{
    public readonly nuint Value;
    public WPARAM(nuint value) => Value = value;
    public static implicit operator nuint(WPARAM value) => value.Value;
    public static implicit operator WPARAM(nuint value) => new WPARAM(value);
    public bool Equals(WPARAM other) => Value == other.Value;
    public override bool Equals(object obj) => obj is WPARAM other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Signed pointer-sized message parameter; often a pointer or two packed 16-bit values.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct LPARAM : IEquatable<LPARAM>
{
    public readonly nint Value;
    public LPARAM(nint value) => Value = value;
    public static implicit operator nint(LPARAM value) => value.Value;
    public static explicit operator LPARAM(nint value) => new LPARAM(value);
    public bool Equals(LPARAM other) => Value == other.Value;
    public override bool Equals(object obj) => obj is LPARAM other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Signed pointer-sized result of a window procedure or message send.
/// </summary>
[DebuggerDisplay("{Value}")]
public readonly struct LRESULT : IEquatable<LRESULT>
{
    public readonly nint Value;
    public LRESULT(nint value) => Value = value;
    public static implicit operator nint(LRESULT value) => value.Value;
    public static explicit operator LRESULT(nint value) => new LRESULT(value);
    public bool Equals(LRESULT other) => Value == other.Value;
    public override bool Equals(object obj) => obj is LRESULT other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

/// <summary>
/// Pointer to a null-terminated UTF-16 string; the memory belongs to whoever allocated it.
/// </summary>
[DebuggerDisplay("{ToString()}")]
public readonly unsafe struct PWSTR : IEquatable<PWSTR>
{
    public readonly char* Value;
    public PWSTR(char* value) => Value = value;
    public static PWSTR Null => default;
    public static implicit operator char*(PWSTR value) => value.Value;
    public static explicit operator PWSTR(char* value) => new PWSTR(value);
    public bool Equals(PWSTR other) => Value == other.Value;
    public override bool Equals(object obj) => obj is PWSTR other && Equals(other);
    public override int GetHashCode() => ((IntPtr)Value).GetHashCode();

    public int Length
    {
        get
        {
            char* p = Value;
            if (p is null)
            {
                return 0;
            }

            while (*p != '\0')
            {
                p++;
            }

            return checked((int)(p - Value));
        }
    }

    /// <summary>
    /// Null for a null pointer; otherwise the characters up to, not including, the terminator.
    /// </summary>
    public override string ToString() => Value is null ? null : new string(Value);

    public Span<char> AsSpan() => Value is null ? default : new Span<char>(Value, Length);
}

/// <summary>
/// Pointer to a variable-length security identifier.
/// </summary>
[DebuggerDisplay("{(IntPtr)Value}")]
public readonly unsafe struct PSID : IEquatable<PSID>
{
    public readonly void* Value;
    public PSID(void* value) => Value = value;
    public static PSID Null => default;
    public static implicit operator void*(PSID value) => value.Value;
    public static explicit operator PSID(void* value) => new PSID(value);
    public bool Equals(PSID other) => Value == other.Value;
    public override bool Equals(object obj) => obj is PSID other && Equals(other);
    public override int GetHashCode() => ((IntPtr)Value).GetHashCode();
}

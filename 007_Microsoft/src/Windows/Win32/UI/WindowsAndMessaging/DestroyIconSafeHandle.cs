using System;
using System.Runtime.InteropServices;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
/// Owns an HICON and frees it with DestroyIcon. Zero and -1 both count as invalid, so a handle
/// that an extraction call left empty is never passed to DestroyIcon.
/// </summary>
public class DestroyIconSafeHandle : SafeHandle
{
    private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

    public DestroyIconSafeHandle() : base(INVALID_HANDLE_VALUE, true)
    {
    }

    public DestroyIconSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(INVALID_HANDLE_VALUE, ownsHandle)
    {
        SetHandle(preexistingHandle);
    }

    public override bool IsInvalid => handle == IntPtr.Zero || handle == INVALID_HANDLE_VALUE;

    protected override bool ReleaseHandle() => PInvoke.DestroyIcon((HICON)handle);
}

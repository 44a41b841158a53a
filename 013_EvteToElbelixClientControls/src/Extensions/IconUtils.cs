using System.Reflection;

using Windows.Win32;
using Windows.Win32.UI.WindowsAndMessaging;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

/// <summary>
/// Win32 icon helpers for the application's own executable icon.
/// </summary>
public static class IconUtils
{
    // unsafe to use GetHandle().ToInt(), making call to another method to get handle and pass the object ref
    // https://github.com/dotnet/runtime/blob/main/docs/coding-guidelines/interop-guidelines.md#wrapping-safehandle
    public static void GetDefaultIconHandles(out DestroyIconSafeHandle largeIcon, out DestroyIconSafeHandle smallIcon)
    {
        // Takes icon index 0 of the entry assembly file, one large and one small; the safe handles
        // release them when disposed.
        PInvoke.ExtractIconEx(Assembly.GetEntryAssembly().Location, 0, out largeIcon, out smallIcon, 1);
    }

    public static bool DestroyIcon(HICON icon)
    {
        return PInvoke.DestroyIcon(icon);
    }
}

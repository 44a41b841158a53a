/*
 * Every toggle first looks for a running process named TabTip. With none, it starts the executable
 * and stops there; otherwise it creates a COM object from a fixed class id, asks it to toggle with
 * the desktop window handle, and then releases it.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Windows.Win32;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Shows or hides the Windows touch keyboard (TabTip). A running TabTip is toggled through its
/// ITipInvocation COM interface; when it is not running, starting it shows the keyboard.
/// </summary>
public class KeyboardService : IKeyboardService
{
    private static readonly Guid TipInvocationClsid = new Guid("4ce576fa-83dc-4f88-951c-9d0782b4e376");

    private readonly ILogger logger;

    public KeyboardService(IApplication app)
    {
        logger = app.GetLogger<KeyboardService>();
    }

    [ComImport]
    [Guid("37c994e7-432b-4834-a2f7-dce1f13b834b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface ITipInvocation
    {
        void Toggle(IntPtr hwnd);
    }

    public void ToggleTouchKeyboard()
    {
        if (Process.GetProcessesByName("TabTip").Length == 0)
        {
            StartTabTip();
            return;
        }

        object instance = null;
        try
        {
            // With throwOnError true, an unregistered class id throws here; the failure is logged
            // and the keyboard is left as it was.
            instance = Activator.CreateInstance(Type.GetTypeFromCLSID(TipInvocationClsid, true));
            ((ITipInvocation)instance).Toggle(PInvoke.GetDesktopWindow());
        }
        catch (Exception ex)
        {
            logger.For().Warn("The touch keyboard couldn't be toggled: {ExceptionMessage}", ex.Message);
        }
        finally
        {
            // The wrapper is released at once rather than left to finalization; nothing is
            // released when creation failed and instance is still null.
            if (instance != null && Marshal.IsComObject(instance))
            {
                Marshal.ReleaseComObject(instance);
            }
        }
    }

    private void StartTabTip()
    {
        // The path is fixed under the common program files folder; if the file isn't there,
        // Process.Start throws and only a warning is logged.
        var tabTip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"microsoft shared\ink\TabTip.exe");
        try
        {
            Process.Start(new ProcessStartInfo(tabTip) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            logger.For().Warn("The touch keyboard '{Path}' couldn't be started: {ExceptionMessage}", tabTip, ex.Message);
        }
    }
}

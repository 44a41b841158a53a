using System.Windows.Input;
using System.Windows.Interop;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// The shortcuts set by group policy: the grab-desktop shortcut is a system-wide hot key of the
/// main window that brings the last launched desktop back and gives it the keyboard; the ungrab
/// shortcut is handed to each desktop session, which reports it back through HotKeyPressed while
/// it holds the keyboard.
/// </summary>
public class HotKeyService : IHotKeyService
{
    private const int WM_HOTKEY = 0x0312;
    private const int GrabDesktopHotKeyId = 0x4701;

    private readonly IServerService serverService;
    private readonly IGroupPolicies groupPolicies;
    private readonly ILogger logger;
    private HwndSource grabDesktopSource;

    public HotKeyService(IApplication app, IServerService serverService)
    {
        this.serverService = serverService;
        groupPolicies = app.Policies;
        logger = app.GetLogger<HotKeyService>();
    }

    public void RegisterDesktopHotKeys(ISession session)
    {
        if (session == null)
        {
            return;
        }

        var ungrab = ToHotKey(groupPolicies?.UngrabDesktopModifierKey, groupPolicies?.SecondUngrabDesktopModifierKey, groupPolicies?.UngrabDesktopFunctionKey);
        if (ungrab.HasValue)
        {
            logger.For().Debug("Register the ungrab hotkey {Key}/{Modifier} for session {Session}.", ungrab.Value.Key, ungrab.Value.Modifier, session.Name);
            session.AddHookedHotKey(ungrab.Value.Key, ungrab.Value.Modifier);
        }
    }

    public void RegisterGrabDesktopHotKey(nint windowPtr)
    {
        var grab = ToHotKey(groupPolicies?.GrabDesktopModifierKey, groupPolicies?.SecondGrabDesktopModifierKey, groupPolicies?.GrabDesktopFunctionKey);
        if (!grab.HasValue || windowPtr == IntPtr.Zero)
        {
            return;
        }

        var source = HwndSource.FromHwnd(windowPtr);
        if (source == null)
        {
            return;
        }

        if (!PInvoke.RegisterHotKey((HWND)windowPtr, GrabDesktopHotKeyId, (HOT_KEY_MODIFIERS)grab.Value.Modifier | HOT_KEY_MODIFIERS.MOD_NOREPEAT, grab.Value.Key))
        {
            // Another application may own the same combination already.
            logger.For().Warn("The grab desktop hotkey {Key}/{Modifier} couldn't be registered.", grab.Value.Key, grab.Value.Modifier);
            return;
        }

        grabDesktopSource = source;
        grabDesktopSource.AddHook(WndProc);
    }

    public void UnregisterGrabDesktopHotKey(nint windowPtr)
    {
        if (grabDesktopSource == null)
        {
            return;
        }

        grabDesktopSource.RemoveHook(WndProc);
        grabDesktopSource = null;
        PInvoke.UnregisterHotKey((HWND)windowPtr, GrabDesktopHotKeyId);
    }

    /// <summary>
    /// A hooked hot key pressed in the session (the sender): the ungrab shortcut releases the
    /// keyboard back to the local system.
    /// </summary>
    public void HotKeyPressed(object sender, uint key, uint modifier)
    {
        var ungrab = ToHotKey(groupPolicies?.UngrabDesktopModifierKey, groupPolicies?.SecondUngrabDesktopModifierKey, groupPolicies?.UngrabDesktopFunctionKey);
        if (ungrab.HasValue && ungrab.Value.Equals(new HotKey { Key = key, Modifier = modifier }))
        {
            (sender as ISession)?.RequestUngrab();
        }
    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_HOTKEY && wParam.ToInt32() == GrabDesktopHotKeyId)
        {
            handled = true;
            serverService.GrabLastLaunchedDesktop();
        }
        return IntPtr.Zero;
    }

    /// <summary>
    /// The hot key of a policy: up to two modifiers ("Ctrl", "Alt", "Shift", "Win") and a key
    /// ("F1", "G", ...); none without a key.
    /// </summary>
    private static HotKey? ToHotKey(string modifier, string secondModifier, string key)
    {
        if (string.IsNullOrWhiteSpace(key))
        {
            return null;
        }

        Key wpfKey;
        try
        {
            wpfKey = (Key)new KeyConverter().ConvertFromInvariantString(key.Trim());
        }
        catch (Exception)
        {
            return null;
        }

        return new HotKey
        {
            Key = (uint)KeyInterop.VirtualKeyFromKey(wpfKey),
            Modifier = (uint)(ToModifier(modifier) | ToModifier(secondModifier)),
        };
    }

    private static HOT_KEY_MODIFIERS ToModifier(string modifier)
    {
        switch (modifier?.Trim().ToLowerInvariant())
        {
            case "ctrl":
            case "control":
                return HOT_KEY_MODIFIERS.MOD_CONTROL;
            case "alt":
                return HOT_KEY_MODIFIERS.MOD_ALT;
            case "shift":
                return HOT_KEY_MODIFIERS.MOD_SHIFT;
            case "win":
            case "windows":
                return HOT_KEY_MODIFIERS.MOD_WIN;
            default:
                return 0;
        }
    }
}

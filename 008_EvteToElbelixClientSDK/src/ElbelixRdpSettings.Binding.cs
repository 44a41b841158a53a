/*
 * Exposes a settings block held in native memory as ordinary .NET properties, reading and writing
 * its fields in place instead of copying them into managed storage. Every property follows one
 * pattern: ask mSettings for a pointer, touch a single field through it, then call GC.KeepAlive on
 * this wrapper. Integer settings map directly onto int fields, while flags are stored as bytes and
 * converted to bool on each access. Dispose hands release to mSettings, and every property works
 * on live native memory, so all reads and writes belong before disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace EvteTo.Elbelix.Client.SDK;

public partial class ElbelixRdpSettings : IDisposable
{
    /// <summary>
    /// Readonly, so every property reaches the same native block for this object's whole lifetime;
    /// each access goes through op_MemberSelection, which yields a pointer, so reads and writes
    /// land directly in the native fields.
    /// </summary>
    private readonly gz mSettings;

    /// <summary>
    /// Each accessor copies the field into a local before calling GC.KeepAlive and returning it.
    /// Keeping this reachable until after the dereference stops the runtime from treating the
    /// wrapper as dead while the native field is still being read, which it may otherwise do as
    /// soon as mSettings has been loaded.
    /// </summary>
    public unsafe int ColorDepth
    {
        get { int result = mSettings.op_MemberSelection()->m_colorDepth; GC.KeepAlive(this); return result; }
        // The value is written without any range check, so a caller passing 0 or a negative number
        // stores exactly that in the native field; the same holds for every other int setter here.
        set { mSettings.op_MemberSelection()->m_colorDepth = value; GC.KeepAlive(this); }
    }

    public unsafe int AudioRedirectionMode
    {
        get { int result = mSettings.op_MemberSelection()->m_audioRedirectionMode; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_audioRedirectionMode = value; GC.KeepAlive(this); }
    }

    public unsafe int KeyboardHookMode
    {
        get { int result = mSettings.op_MemberSelection()->m_keyboardHookMode; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_keyboardHookMode = value; GC.KeepAlive(this); }
    }

    /// <summary>
    /// This size and the four virtual cache sizes that follow each write their own named int field,
    /// and nothing here keeps them consistent with one another or with ColorDepth.
    /// </summary>
    public unsafe int BitmapCacheSize
    {
        get { int result = mSettings.op_MemberSelection()->m_bitmapCacheSize; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_bitmapCacheSize = value; GC.KeepAlive(this); }
    }

    public unsafe int BitmapVirtualCacheSize
    {
        get { int result = mSettings.op_MemberSelection()->m_bitmapVirtualCacheSize; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_bitmapVirtualCacheSize = value; GC.KeepAlive(this); }
    }

    public unsafe int BitmapVirtualCache16BppSize
    {
        get { int result = mSettings.op_MemberSelection()->m_bitmapVirtualCache16BppSize; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_bitmapVirtualCache16BppSize = value; GC.KeepAlive(this); }
    }

    public unsafe int BitmapVirtualCache24BppSize
    {
        get { int result = mSettings.op_MemberSelection()->m_bitmapVirtualCache24BppSize; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_bitmapVirtualCache24BppSize = value; GC.KeepAlive(this); }
    }

    public unsafe int BitmapVirtualCache32BppSize
    {
        get { int result = mSettings.op_MemberSelection()->m_bitmapVirtualCache32BppSize; GC.KeepAlive(this); return result; }
        set { mSettings.op_MemberSelection()->m_bitmapVirtualCache32BppSize = value; GC.KeepAlive(this); }
    }

    /// <summary>
    /// Flags are stored in the native block as single bytes; this and every following bool property
    /// converts on each access instead of caching a managed copy, so a value changed natively shows
    /// up on the next read.
    /// </summary>
    public unsafe bool DisableWallpaper
    {
        // U1 declares the bool as one byte for marshaling, matching the byte-width field behind it
        // instead of the four-byte Win32 BOOL that bool marshals to by default.
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_disableWallpaper != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_disableWallpaper = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool DisableFullWindowDrag
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_disableFullWindowDrag != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_disableFullWindowDrag = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool DisableMenuAnimations
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_disableMenuAnimations != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_disableMenuAnimations = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool DisableTheming
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_disableTheming != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_disableTheming = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool EnableEnhancedGraphics
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_enableEnhancedGraphics != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_enableEnhancedGraphics = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool DisableCursorShadow
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_disableCursorShadow != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_disableCursorShadow = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    /// <summary>
    /// The redirection flags each map to their own byte; turning one on here only sets that byte
    /// and triggers no other action from this class.
    /// </summary>
    public unsafe bool RedirectDrives
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectDrives != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectDrives = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    /// <summary>
    /// AudioRedirectionEnable and AudioRedirectionMode are separate fields: the flag is a
    /// byte-backed bool and the mode is a plain int, and neither setter touches the other.
    /// </summary>
    public unsafe bool AudioRedirectionEnable
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_audioRedirectionEnable != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_audioRedirectionEnable = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectPrinters
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectPrinters != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectPrinters = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectPorts
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectPorts != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectPorts = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectSmartCards
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectSmartCards != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectSmartCards = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectClipboard
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectClipboard != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectClipboard = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool EnableCompression
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_enableCompression != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_enableCompression = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool ShadowBitmap
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_shadowBitmap != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_shadowBitmap = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool CachePersistenceActive
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_cachePersistenceActive != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_cachePersistenceActive = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectPlugAndPlayDevices
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectPlugAndPlayDevices != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectPlugAndPlayDevices = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool FontSmoothing
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_fontSmoothing != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_fontSmoothing = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool DesktopComposition
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_desktopComposition != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_desktopComposition = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool EnableAutoReconnect
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_enableAutoReconnect != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_enableAutoReconnect = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool RedirectAudioCapture
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_redirectAudioCapture != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_redirectAudioCapture = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    public unsafe bool EnableCredSspSupport
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { bool result = mSettings.op_MemberSelection()->m_enableCredSspSupport != 0; GC.KeepAlive(this); return result; }
        [param: MarshalAs(UnmanagedType.U1)]
        set { mSettings.op_MemberSelection()->m_enableCredSspSupport = (byte)(value ? 1u : 0u); GC.KeepAlive(this); }
    }

    /// <summary>
    /// Does nothing. The native settings already exist once mSettings is valid, so calling this is
    /// not needed before using the properties.
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// Only the explicit Dispose path releases mSettings; with disposing false, nothing is freed.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            // Release is left entirely to mSettings; every property still goes through the same
            // readonly field afterward, so property reads and writes belong before this call.
            mSettings.Dispose();
        }
    }

    public void Dispose()
    {
        // Runs the releasing path with disposing true, the only value that reaches
        // mSettings.Dispose.
        Dispose(true);
        // Tells the runtime not to run a finalizer for this object, since its resources were just
        // released; it has an effect only if a finalizer is declared for the type.
        GC.SuppressFinalize(this);
        // Keeps this reachable until Dispose has fully returned, the same pattern used after every
        // native access in the properties.
        GC.KeepAlive(this);
    }
}

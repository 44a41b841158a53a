using System;
using System.Windows;
using System.Windows.Media;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.HiDpi;

/* 
 * Build a bridge between the actual (device) dpi and the awareness context.
 * This class also provides a set of extensions that make conversion between
 * logical and device units easier.
*/
namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// Provides dpi awareness represented by instances of <see ceref="DpiAwareness.DpiAwarenessContext"/> defined enumeration
    /// and extension methods to convert logical units to device units and vice-versa for better dpi awareness.
    /// </summary>
    public static class DpiAwareness
    {
        /// <summary>
        /// Provides the dpi awareness options as defined by unmanaged Windows.
        /// The numeric values are the same used in the native enumeration to allow
        /// for easy conversion.
        /// </summary>
        public enum DpiAwarenessContext
        {
            /// <summary>
            /// Indicates the monitor dpi awareness is unaware 
            /// which should cause the process to scale both content & windows
            /// if the actual monitor dpi differs from the logical system setting.
            /// </summary>
            Unaware = -1,

            /// <summary>
            /// Indicates the monitor dpi awareness is system aware which has the effect
            /// of showing the window content at the session's logical(system) dpi.
            /// The content might be blurry on monitors with larger dpi and does not
            /// adjust to a new Logical(system) dpi, if the setting changes.
            /// </summary>
            SystemAware = -2,

            /// <summary>
            /// Indicates the monitor awareness is per monitor,
            /// which in theory should show the window content at the monitor's dpi.
            /// </summary>
            PerMonitorAware = -3,

            /// <summary>
            /// Indicates the monitor awareness is enhanced per monitor. 
            /// The content should display in the monitor's dpi. In addition, the end 
            /// developer will have the ability to determine when dpi changes occur.
            /// </summary>
            PerMonitorAwareV2 = -4
        }

        /// <summary>
        /// Caching the IsPerMonitorAwarenessEnabled value. 
        /// </summary>
        private static bool? isPerMonitorAwarenessEnabled;

        /// <summary>
        /// Checks whether the application supports per monitor dpi awareness v2 mode.
        /// </summary>
        public static bool IsPerMonitorAwarenessEnabled
        {
            get
            {
                // Cached for the process lifetime; a later change to the awareness mode is not
                // picked up.
                if (!isPerMonitorAwarenessEnabled.HasValue)
                    isPerMonitorAwarenessEnabled = ProcessDpiAwarenessContext == DpiAwarenessContext.PerMonitorAwareV2;

                return isPerMonitorAwarenessEnabled.Value;
            }
        }

        /// <summary>
        /// Caching the ProcessDpiAwarenessContext value.
        /// </summary>
        private static DpiAwarenessContext? processDpiAwarenessContext;

        /// <summary>
        /// Determines (by way of interop calls) the process DPI awareness.
        /// </summary>
        public static DpiAwarenessContext ProcessDpiAwarenessContext
        {
            get
            {
                if (!processDpiAwarenessContext.HasValue)
                {
                    // Unaware is the fallback for any failure or for values the switch does not
                    // map.
                    DpiAwarenessContext context = DpiAwarenessContext.Unaware;

                    try
                    {
                        // Only the per-monitor process mode is refined further, because the V1/V2
                        // distinction needs the thread's awareness context.
                        PInvoke.GetProcessDpiAwareness(PInvoke.GetCurrentProcess_SafeHandle(), out PROCESS_DPI_AWARENESS value);
                        switch (value)
                        {
                            case Windows.Win32.UI.HiDpi.PROCESS_DPI_AWARENESS.PROCESS_SYSTEM_DPI_AWARE:
                                context = DpiAwarenessContext.SystemAware;
                                break;
                            case Windows.Win32.UI.HiDpi.PROCESS_DPI_AWARENESS.PROCESS_PER_MONITOR_DPI_AWARE:
                                try
                                {
                                    // If the thread context matches neither per-monitor context,
                                    // context stays Unaware even though the process is per-monitor
                                    // aware.
                                    DPI_AWARENESS_CONTEXT dpiAwarenessContext = PInvoke.GetThreadDpiAwarenessContext();
                                    if (PInvoke.AreDpiAwarenessContextsEqual(dpiAwarenessContext, PInvoke.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2))
                                    {
                                        context = DpiAwarenessContext.PerMonitorAwareV2;
                                    }
                                    else if (PInvoke.AreDpiAwarenessContextsEqual(dpiAwarenessContext, PInvoke.DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE))
                                    {
                                        context = DpiAwarenessContext.PerMonitorAware;
                                    }
                                }
                                catch
                                {
                                    // When the context APIs are unavailable, per-monitor V1 is
                                    // assumed.
                                    context = DpiAwarenessContext.PerMonitorAware;
                                }
                                break;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Written in finally so even a failed query is cached and the interop
                        // calls are not retried.
                        processDpiAwarenessContext = context;
                    }
                }

                return processDpiAwarenessContext.Value;
            }
        }

        /// <summary>
        /// Lazily loads the system(logical) display dpi settings.
        /// </summary>
        private static readonly Lazy<DpiScale> LazySystemDpiScale = new(() => { return GetSystemDpiScale(); });

        /// <summary>
        /// Returns the system (logical dpi) scale.
        /// </summary>
        /// <returns></returns>
        public static DpiScale GetSystemDpiScale()
        {
            // A default (null) HWND asks GetDC for the whole screen's device context.
            HWND hWnd = default;
            var desktopDC = PInvoke.GetDC(hWnd);

            if (desktopDC != IntPtr.Zero)
            {
                try
                {
                    // 96 dpi is scale 1.0; for example LOGPIXELSX of 144 gives 144 / 96 = 1.5.
                    return new DpiScale(PInvoke.GetDeviceCaps(desktopDC,Windows.Win32.Graphics.Gdi.GET_DEVICE_CAPS_INDEX.LOGPIXELSX) / 96.0, 
                                        PInvoke.GetDeviceCaps(desktopDC,Windows.Win32.Graphics.Gdi.GET_DEVICE_CAPS_INDEX.LOGPIXELSY) / 96.0);
                }
                finally
                {
                    // The DC must be released with the same HWND it was obtained with.
                    _ = PInvoke.ReleaseDC(hWnd, desktopDC);
                }
            }
            else
                return new DpiScale(1, 1);
        }

        /// <summary>
        /// Converts a vector from logical units to device units.
        /// </summary>
        /// <param name="logicalUnits"></param>
        /// <param name="dpiScale"></param>
        /// <returns></returns>
        public static Vector LogicalToDeviceUnits(this Vector logicalUnits, DpiScale dpiScale)
        {
            // The matrix is a [ThreadStatic] field, reset to identity on every call so no previous
            // scale carries over; for example scale 1.5 turns (100, 40) into (150, 60).
            transformToDevice = Matrix.Identity;
            transformToDevice.Scale(dpiScale.DpiScaleX, dpiScale.DpiScaleY);
            return transformToDevice.Transform(logicalUnits);
        }

        /// <summary>
        /// Converts a vector from logical units to device units.
        /// </summary>
        /// <param name="this"></param>
        /// <param name="logicalUnits"></param>
        /// <returns></returns>
        public static Vector LogicalToDeviceUnits(Visual @this, Vector logicalUnits)
        {
            return logicalUnits.LogicalToDeviceUnits(@this.GetDpiScale());
        }

        /// <summary>
        /// Converts a point from logical units to device units.
        /// </summary>
        /// <param name="this"></param>
        /// <param name="logicalUnits"></param>
        /// <returns></returns>
        public static Point LogicalToDeviceUnits(Visual @this, Point logicalUnits)
        {
            return (Point)LogicalToDeviceUnits(@this, (Vector)logicalUnits);
        }

        /// <summary>
        /// Converts a size from logical units to device units.
        /// </summary>
        /// <param name="this"></param>
        /// <param name="logicalUnits"></param>
        /// <returns></returns>
        public static Size LogicalToDeviceUnits(this Visual @this, Size logicalUnits)
        {
            return (Size)LogicalToDeviceUnits(@this, (Vector)logicalUnits);
        }

        /// <summary>
        /// Converts a size from logical units to device units.
        /// </summary>
        public static Size LogicalToDeviceUnits(this Size logicalUnits, DpiScale dpiScale)
        {
            return (Size)((Vector)logicalUnits).LogicalToDeviceUnits(dpiScale);
        }

        /// <summary>
        /// Converts a rect from logical units to device units.
        /// </summary>
        public static Rect LogicalToDeviceUnits(this Rect logicalUnits, DpiScale dpiScale)
        {
            // Both corners are scaled independently, so the rect's size scales by the same factors
            // as its position.
            return new((Point)((Vector)logicalUnits.TopLeft).LogicalToDeviceUnits(dpiScale),
                       (Point)((Vector)logicalUnits.BottomRight).LogicalToDeviceUnits(dpiScale));
        }

        /// <summary>
        /// Converts a rect from logical units to device units.
        /// </summary>
        public static Rect LogicalToDeviceUnits(this Visual @this, Rect logicalUnits)
        {
            return logicalUnits.LogicalToDeviceUnits(@this.GetDpiScale());
        }

        /// <summary>
        /// Converts a vector from device units to logical units.
        /// </summary>
        public static Vector DeviceToLogicalUnits(this Vector deviceUnits, DpiScale dpiScale)
        {
            transformFromDevice = Matrix.Identity;
            // The inverse of the logical-to-device scale; for example device (150, 60) at scale
            // 1.5 becomes (100, 40). A zero scale would give infinities.
            transformFromDevice.Scale(1 / dpiScale.DpiScaleX, 1 / dpiScale.DpiScaleY);
            return transformFromDevice.Transform(deviceUnits);
        }

        /// <summary>
        /// Converts a point from device units to logical units.
        /// </summary>
        public static Point DeviceToLogicalUnits(this Visual @this, Point deviceUnits)
        {
            return (Point)((Vector)deviceUnits).DeviceToLogicalUnits(@this.GetDpiScale());
        }

        /// <summary>
        /// Converts a size from device units to logical units.
        /// </summary>
        public static Size DeviceToLogicalUnits(this Visual @this, Size deviceUnits)
        {
            return (Size)((Vector)deviceUnits).DeviceToLogicalUnits(@this.GetDpiScale());
        }

        /// <summary>
        /// Converts a size from device units to logical units.
        /// </summary>
        public static Size DeviceToLogicalUnits(this Size deviceUnits, DpiScale dpiScale)
        {
            return (Size)((Vector)deviceUnits).DeviceToLogicalUnits(dpiScale);
        }

        /// <summary>
        /// Converts a rect from device units to logical units.
        /// </summary>
        public static Rect DeviceToLogicalUnits(this Rect deviceUnits, DpiScale dpiScale)
        {
            return new((Point)((Vector)deviceUnits.TopLeft).DeviceToLogicalUnits(dpiScale),
                       (Point)((Vector)deviceUnits.BottomRight).DeviceToLogicalUnits(dpiScale));
        }

        /// <summary>
        /// Converts a rect from device units to logical units.
        /// </summary>
        public static Rect DeviceToLogicalUnits(this Visual @this, Rect deviceUnits)
        {
            return deviceUnits.DeviceToLogicalUnits(@this.GetDpiScale());
        }

        /// <summary>
        /// Supplies the conversion matrix to go from logical to device units.
        /// </summary>
        [ThreadStatic]
        private static Matrix transformToDevice;

        /// <summary>
        /// Supplies the conversion matrix to go from device to logical units.
        /// </summary>
        [ThreadStatic]
        private static Matrix transformFromDevice;

        /// <summary>
        /// Returns the dpi scale for the supplied visual element. If per monitor awareness
        /// is enabled, the monitor dpi gets used. Otherwise the system (logical) dpi
        /// is returned.
        /// </summary>
        /// <param name="visual"></param>
        /// <returns></returns>
        private static DpiScale GetDpiScale(this Visual visual)
        {
            // Without V2 awareness the visual's own dpi is ignored and the system scale, read once
            // and cached, is used.
            if (IsPerMonitorAwarenessEnabled)
                return VisualTreeHelper.GetDpi(visual);
            else
                return LazySystemDpiScale.Value;
        }

        /// <summary>
        /// Looks up the monitor dpi at the supplied point.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="defaultTo"></param>
        /// <returns></returns>
        public static DpiScale GetMonitorDpiFromPoint(this Point point, MonitorUtils.DefaultTo defaultTo = MonitorUtils.DefaultTo.Nearest)
        {
            // Coordinates are truncated to integers before the monitor lookup.
            var monitor = PInvoke.MonitorFromPoint(new POINT { x = (int)point.X, y = (int)point.Y }, (Windows.Win32.Graphics.Gdi.MONITOR_FROM_FLAGS)defaultTo);
            // A result of 0 is S_OK; on any other result the scale falls back to 1.0. 96 dpi is
            // scale 1.0.
            var result = PInvoke.GetDpiForMonitor(monitor, MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, out var dpiX, out var dpiY);
            if (result == 0)
                return new DpiScale(dpiX / 96.0, dpiY / 96.0);
            else
                return new DpiScale(1, 1);
        }
    }
}

/*
 * Selects the value GetSystemMetrics reports; sizes are in pixels of the calling thread's DPI
 * awareness.
 */
namespace Windows.Win32.UI.WindowsAndMessaging;

public enum SYSTEM_METRICS_INDEX
{
    SM_CXSMICON = 49,
}

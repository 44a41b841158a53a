/*
 * Names the standard console streams; these are -10, -11 and -12 stored unsigned.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Console;

public enum STD_HANDLE : uint
{
    STD_INPUT_HANDLE = 4294967286u,
    STD_OUTPUT_HANDLE = 4294967285u,
    STD_ERROR_HANDLE = 4294967284u,
}

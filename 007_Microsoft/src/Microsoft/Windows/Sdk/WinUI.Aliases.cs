// These old-generator names, used by the Microsoft.Windows.Sdk declarations, point at the
// Windows.Win32 declarations of the same types, so each type is declared once. The Sdk half keeps
// its own HWND, HDC, HBITMAP, HGDIOBJ, HICON, HIMAGELIST, HMONITOR, PWSTR, PCWSTR and
// DeleteDCSafeHandle, so none of those names is aliased here. Global usings are seen only inside
// this project; code in other projects must name the Windows.Win32 types itself.
global using BOOL = Windows.Win32.Foundation.BOOL;
global using HANDLE = Windows.Win32.Foundation.HANDLE;
global using HRESULT = Windows.Win32.Foundation.HRESULT;
global using LPARAM = Windows.Win32.Foundation.LPARAM;
global using LRESULT = Windows.Win32.Foundation.LRESULT;
global using RECT = Windows.Win32.Foundation.RECT;
global using WPARAM = Windows.Win32.Foundation.WPARAM;
global using GetDeviceCaps_indexFlags = Windows.Win32.Graphics.Gdi.GET_DEVICE_CAPS_INDEX;
global using FILE_FLAGS_AND_ATTRIBUTES = Windows.Win32.Storage.FileSystem.FILE_FLAGS_AND_ATTRIBUTES;
global using SOLE_AUTHENTICATION_SERVICE = Windows.Win32.System.Com.SOLE_AUTHENTICATION_SERVICE;
global using STD_HANDLE_TYPE = Windows.Win32.System.Console.STD_HANDLE;
global using COMPUTER_NAME_FORMAT = Windows.Win32.System.SystemInformation.COMPUTER_NAME_FORMAT;
global using MONITOR_DPI_TYPE = Windows.Win32.UI.HiDpi.MONITOR_DPI_TYPE;
global using RegisterHotKey_fsModifiersFlags = Windows.Win32.UI.Input.KeyboardAndMouse.HOT_KEY_MODIFIERS;
global using SHFILEINFOW = Windows.Win32.UI.Shell.SHFILEINFOW;
global using SHGFI_FLAGS = Windows.Win32.UI.Shell.SHGFI_FLAGS;
global using GetWindowLongPtr_nIndex = Windows.Win32.UI.WindowsAndMessaging.WINDOW_LONG_PTR_INDEX;
global using SetWindowPos_uFlags = Windows.Win32.UI.WindowsAndMessaging.SET_WINDOW_POS_FLAGS;
global using SHOW_WINDOW_CMD = Windows.Win32.UI.WindowsAndMessaging.SHOW_WINDOW_CMD;

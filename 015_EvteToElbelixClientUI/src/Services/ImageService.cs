using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Windows.Win32;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.UI.Controls;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Turns a folder path into a WPF image of its system icon: the shell is asked for the folder's
/// index in the system image list, then the icon at that index is taken from the jumbo-size list
/// and converted to a bitmap source. Any failure along the way gives null instead of an exception.
/// </summary>
public class ImageService : IImageService
{
    private const int SHIL_JUMBO = 4;
    private const uint ILD_TRANSPARENT = 1;

    public unsafe ImageSource GetFolderIconImageSource(string path)
    {
        var id = GetFolderIconId(path);
        // Negative only for a null or empty path; a path naming no existing folder gives 0,
        // which still goes on to the image list.
        if (id < 0)
        {
            return null;
        }

        try
        {
            var hr = PInvoke.SHGetImageList(SHIL_JUMBO, typeof(IImageList).GUID, out var imageList);
            if (hr.Succeeded)
            {
                var ppv = new IntPtr(imageList);
                var list = (IImageList)Marshal.GetObjectForIUnknown(ppv);
                // The runtime wrapper holds its own reference, so the one handed out by the
                // shell call is released here.
                Marshal.Release(ppv);
                HICON icon;
                list.GetIcon(id, ILD_TRANSPARENT, &icon);
                try
                {
                    return Imaging.CreateBitmapSourceFromHIcon(icon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    PInvoke.DestroyIcon(icon);
                }
            }
        }
        catch (Exception)
        {
        }

        // Reached when the image list can't be obtained or any step throws.
        return null;
    }

    /// <summary>
    /// The index of the folder's icon in the system image list: -1 for a null or empty path, 0
    /// for a path that names no existing folder.
    /// </summary>
    public int GetFolderIconId(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (Directory.Exists(path))
            {
                var info = new SHFILEINFOW();
                PInvoke.SHGetFileInfo(path, FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf<SHFILEINFOW>(), SHGFI_FLAGS.SHGFI_SYSICONINDEX | SHGFI_FLAGS.SHGFI_SMALLICON);
                return info.iIcon;
            }

            return 0;
        }

        return -1;
    }
}

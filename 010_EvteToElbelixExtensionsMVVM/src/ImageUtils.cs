/*
 * Turns a folder path into a WPF image of its system icon: the shell is asked for the folder's
 * index in the system image list, then the icon at that index is taken from the jumbo-size list
 * and converted to a bitmap source. Any failure along the way gives null instead of an exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Windows.Sdk;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class ImageUtils
    {
        public static unsafe ImageSource? GetFolderIconImageSource(string path)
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
                var riidIcon = new Guid(IImageList.Guid);
                var hr = PInvoke.SHGetImageList((int)(SHIL_FLAGS.SHIL_JUMBO), in riidIcon, out var imageList);
                if (hr.Succeeded)
                {
                    var ppv = new IntPtr(imageList);
                    var list = (IImageList)Marshal.GetObjectForIUnknown(ppv);
                    // The runtime wrapper holds its own reference, so the one handed out by the
                    // shell call is released here.
                    Marshal.Release(ppv);
                    list.GetIcon(id, (int)IMAGE_LIST_DRAW_STYLE.ILD_TRANSPARENT, out var iconHandle);
                    using (iconHandle)
                    {
                        return Imaging.CreateBitmapSourceFromHIcon(iconHandle.DangerousGetHandle(), Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when the image list can't be obtained or any step throws.
            return null;
        }

        public static unsafe int GetFolderIconId(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                {
                    var info = new SHFILEINFOW();
                    PInvoke.SHGetFileInfo(path, FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_NORMAL, &info, (uint)Marshal.SizeOf(typeof(SHFILEINFOW)), SHGFI_FLAGS.SHGFI_SYSICONINDEX | SHGFI_FLAGS.SHGFI_SMALLICON);
                    return info.iIcon;
                }

                return 0;
            }

            return -1;
        }
    }
}

/*
 * Converts between the SDK size type, WPF Size and Rect values, and the contract DesktopSize.
 */
using System.Windows;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class ElbelixSizeExtensions
    {
        /// <summary>
        /// Builds a WPF Size from the SDK size's width and height.
        /// </summary>
        public static Size ToSize(this ElbelixSize elbelixSize)
        {
            return new Size(elbelixSize.Width, elbelixSize.Height);
        }

        public static ElbelixSize ToElbelixSize(this Rect rect)
        {
            // WPF dimensions are doubles, so each goes through ToInt32 before the SDK size is
            // built; only width and height are used and the Rect's position is dropped.
            return new ElbelixSize(rect.Width.ToInt32(), rect.Height.ToInt32());
        }

        public static DesktopSize ToDesktopSize(this Rect rect)
        {
            return new DesktopSize(rect.Width.ToInt32(), rect.Height.ToInt32());
        }

        public static ElbelixSize ToElbelixSize(this Size size)
        {
            return new ElbelixSize(size.Width.ToInt32(), size.Height.ToInt32());
        }
    }
}

/*
 * Converts between DesktopSize and WPF Size, rounding each double half away from zero through
 * ToInt32, so 1279.5 becomes 1280.
 */
using EvteTo.Elbelix.Client.Contracts;
using Size = System.Windows.Size;

namespace EvteTo.Elbelix.Client.Extensions;

public static class DesktopSizeExtensions
{
    public static Size ToSize(this DesktopSize @this)
    {
        return new(@this.Width, @this.Height);
    }

    public static DesktopSize ToDesktopSize(this Size @this)
    {
        return new(@this.Width.ToInt32(), @this.Height.ToInt32());
    }
}

/*
 * A desktop layout choice whose layout is read-only and whose custom width and height are
 * settable.
 */
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IDesktopLayoutView
    {
        DesktopLayout DesktopLayout { get; }

        int CustomWidth { get; set; }

        int CustomHeight { get; set; }
    }
}

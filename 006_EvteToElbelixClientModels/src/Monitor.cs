namespace EvteTo.Elbelix.Client.Models
{
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Media;
    using EvteTo.Elbelix.Client.Contracts;
    using EvteTo.Elbelix.Client.Controls.Extensions;

    /// <summary>
    /// One display as the system reports it: bounds and working area in device pixels, and the
    /// effective DPI of the monitor at its top-left corner (96 dpi is scale 1.0).
    /// </summary>
    public class Monitor : IMonitor
    {
        public Monitor(Screen screen, int index)
        {
            Index = index;
            Primary = screen.Primary;
            DeviceName = screen.DeviceName;
            BitsPerPixel = screen.BitsPerPixel;
            Bounds = screen.Bounds.ToRect();
            WorkingArea = screen.WorkingArea.ToRect();
            DpiScale = new Point(screen.Bounds.Left, screen.Bounds.Top).GetMonitorDpiFromPoint();
        }

        public int Index { get; }

        public Rect WorkingArea { get; }

        public bool Primary { get; }

        public string DeviceName { get; }

        public Rect Bounds { get; }

        public int BitsPerPixel { get; }

        public uint Dpi => (uint)DpiScale.PixelsPerInchX;

        public double Scale => DpiScale.DpiScaleX;

        public DpiScale DpiScale { get; }
    }
}

/*
 * One display's geometry and density: index, device name, primary flag, bounds and working area,
 * colour depth, DPI and scale.
 */
using System.Windows;



namespace EvteTo.Elbelix.Client.Contracts {
   public interface IMonitor {
      int Index { get; }

      Rect WorkingArea { get; }

      bool Primary { get; }

      string DeviceName { get; }

      Rect Bounds { get; }

      int BitsPerPixel { get; }

      uint Dpi { get; }

      double Scale { get; }

      DpiScale DpiScale { get; }
   }
}

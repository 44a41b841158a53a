using System;
using System.Collections.Generic;
using System.Windows;



namespace EvteTo.Elbelix.Client.Contracts {
   /// <summary>
   /// Monitor lookup and window sizing; all indices refer to IMonitor.Index.
   /// </summary>
   public interface IMonitorService {
      IMonitor Primary { get; }

      IMonitor[] AllMonitors { get; }

      Rect VirtualScreen { get; }

      event EventHandler DisplayChanged;

      /// <summary>
      /// At gives a monitor by index, while AtOrPrimary falls back to the primary monitor when the
      /// index is not found.
      /// </summary>
      IMonitor At(int index);

      /// <summary>
      /// Gets the specified monitor or the primary monitor if not found.
      /// </summary>
      /// <param name="index">The monitor index.</param>
      /// <returns>A monitor with the specified index or the primary monitor if the specified monitor was not found.</returns>
      IMonitor AtOrPrimary(int index);

      /// <summary>
      /// Gets the window title bar height for specified monitor which is used to calculate the remote desktop window size in the specified monitor
      /// </summary>
      /// <param name="monitorIndex">The monitor index.</param>
      /// <returns>Window title bar height</returns>
      double GetWindowTitleBarHeightForMonitor(int monitorIndex);

      /// <summary>
      /// The command bar height, like the title bar height, is taken out when sizing a window on
      /// that monitor.
      /// </summary>
      double GetWindowCommandBarHeightForMonitor(int monitorIndex);

      /// <summary>
      /// Fits the requested desktop size into a window on the given monitor.
      /// </summary>
      DesktopSize GetWindowedDisplaySize(int monitorIndex, DesktopSize desktopSize);

      // gets the size of window used to display the remote desktop in Large sized window
      DesktopSize GetLargeDisplaySize(int monitorIndex);

      // gets the size of window used to display the remote desktop in Small sized window
      DesktopSize GetSmallDisplaySize(int monitorIndex);

      /// <summary>
      /// Gets the monitor index for within which the specified handle is located.
      /// </summary>
      /// <param name="handle">The handle of any screen item.</param>
      /// <returns>The monitor index</returns>
      int GetMonitorIndex(nint handle);

      IMonitor GetMonitor(nint handle);

      /// <summary>
      /// Gets the monitor index within which the specified screen is located.
      /// </summary>
      /// <param name="point">The location.</param>
      /// <returns>The monitor index</returns>
      int GetMonitorIndex(Point point);

      IMonitor GetMonitor(Point point);

      /// <summary>
      /// Gets the monitor index within which the specified screen item is located.
      /// </summary>
      /// <param name="rect">The rect of any screen item.</param>
      /// <returns>The monitor index</returns>
      int GetMinitorIndex(Rect rect);

      IMonitor GetMinitor(Rect rect);

      /// <summary>
      /// Determines whether the specified monitor indices are in range.
      /// </summary>
      /// <param name="monitors">The monitor indices.</param>
      /// <param name="message">The error message.</param>
      /// <returns>true if all monitor indices are in range</returns>
      bool IsValidateMonitors(IList<int> monitors, out string message);

      /// <summary>
      /// validates the input monitors and sorts them in the ascending order (required by protocol library)
      /// Monitor indexes outside of range are removed
      /// </summary>
      /// <param name="monitors"></param>
      /// <returns>The monitor indexes after sort</returns>
      IList<int> ValidateMonitors(IList<int> monitors);

      int GetMonitorFromWindow(nint handle);
   }
}

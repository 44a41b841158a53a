using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;
using Point = System.Windows.Point;

namespace EvteTo.Elbelix.Client.UI.Services
{
    public class MonitorService : IMonitorService
    {
        private const uint MULTIMON_MAX_COUNT = 6;
        private readonly ILogger logger;
        private IApplicationResources applicationResources;
        private IStringLocalizer localizer;
        private Models.Monitor[] monitors = default;

        public IMonitor Primary => AllMonitors.FirstOrDefault(m => m.Primary == true);
        public IMonitor[] AllMonitors
        {
            get
            {
                if (monitors is null)
                {
                    monitors = Screen.AllScreens.Select((s, index) => new Models.Monitor(s, index)).ToArray();
                    logger.For().Info($"The system have {monitors?.Length} monitors: {string.Join(", ", monitors.Select(m => m.Bounds.ToString()))}.");
                    SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
                }
                return monitors;
            }
        }
        public Rect VirtualScreen => SystemInformation.VirtualScreen.ToRect();

        public event EventHandler DisplayChanged;

        /// <summary>
        /// Constructor of the <see cref="MonitorService"/>
        /// </summary>
        /// <param name="applicationResources"></param>
        /// <param name="localizer"></param>
        /// <param name="logger"></param>
        public MonitorService(IApplicationResources applicationResources, IStringLocalizer localizer, ILogger<MonitorService> logger)
        {
            this.applicationResources = applicationResources;
            this.localizer= localizer;
            this.logger = logger;
        }


        /// <summary>
        /// Get the window title height for the specified monitor to display as windowed.
        /// </summary>
        /// <param name="monitorIndex">The specified monitor to get the title height.</param>
        /// <returns></returns>
        public double GetWindowTitleBarHeightForMonitor(int monitorIndex) => this.applicationResources.Lookup<int>("RemoteWindowTitleBarHeight") * AtOrPrimary(monitorIndex).Scale;

        /// <summary>
        /// Get the window command height for the specified monitor to display as windowed.
        /// </summary>
        /// <param name="monitorIndex">The specified monitor to get the title height.</param>
        /// <returns></returns>
        public double GetWindowCommandBarHeightForMonitor(int monitorIndex) => this.applicationResources.Lookup<int>("RemoteWindowCommandBarHeight") * AtOrPrimary(monitorIndex).Scale;

        /// <summary>
        /// Get the index of the monitor which the specified window belongs.
        /// </summary>
        /// <param name="handle">The window handle.</param>
        /// <returns></returns>
        public int GetMonitorIndex(IntPtr handle) => IndexOf(Screen.FromHandle(handle));

        /// <summary>
        /// Get the monitor which the specified window belongs.
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public IMonitor GetMonitor(IntPtr handle) => AtOrPrimary(GetMonitorIndex(handle));


        /// <summary>
        /// Get the index of the monitor which the specified Point belongs.
        /// </summary>
        /// <param name="point">The Point for which to get the monitor</param>
        /// <returns></returns>
        public int GetMonitorIndex(Point point) => IndexOf(Screen.FromPoint(point.ToPoint()));

        /// <summary>
        /// Get the monitor which the specified Point belongs.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public IMonitor GetMonitor(Point point) => AtOrPrimary(GetMonitorIndex(point));


        /// <summary>
        /// Get the monitor which the specified rect belongs.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public int GetMinitorIndex(Rect rect) => IndexOf(Screen.FromRectangle(rect.ToRect()));

        /// <summary>
        /// Get the monitor which the specified rect belongs.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public IMonitor GetMinitor(Rect rect) => AtOrPrimary(GetMinitorIndex(rect));

        /// <summary>
        /// Get the window size with which will display in the windowed mode.
        /// </summary>
        /// <param name="monitorIndex"></param>
        /// <param name="desktopSize"></param>
        /// <returns></returns>
        public DesktopSize GetWindowedDisplaySize(int monitorIndex, DesktopSize desktopSize)
        {
            var monitor = AtOrPrimary(monitorIndex);
            return new DesktopSize((int)(desktopSize.Width * monitor.Scale), (int)(desktopSize.Height * monitor.Scale));
        }

        /// <summary>
        /// Get the desktop size for large display.
        /// </summary>
        /// <param name="monitorIndex"></param>
        /// <returns></returns>
        public DesktopSize GetLargeDisplaySize(int monitorIndex)
        {
            var workingArea = AtOrPrimary(monitorIndex).WorkingArea;
            return new DesktopSize()
            {
                Width = workingArea.Width.ToInt32(),
                Height = (workingArea.Height - GetWindowTitleBarHeightForMonitor(monitorIndex) - GetWindowCommandBarHeightForMonitor(monitorIndex)).ToInt32()
            };
        }

        /// <summary>
        /// Get the display size for small display.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DesktopSize GetSmallDisplaySize(int index)
        {
            return GetWindowedDisplaySize(index, DesktopSize.Smallest);
        }

        /// <summary>
        /// Event handler of the <see cref="SystemEvents.DisplaySettingsChanged"/> event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            this.logger.For().Info("The system display settings has been changed.");
            SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;
            monitors= null;// reset
            this.DisplayChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Get the monitor at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The <see cref="IMonitor"/> object or null</returns>
        public IMonitor At(int index)
        {
            if (index >= 0 && index < AllMonitors.Length)
                return  AllMonitors[index];
            return null;
        }

        /// <summary>
        /// Get the monitor at the specified index or primary monitor if not found.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The <see cref="IMonitor"/> or primary monitor</returns>
        public IMonitor AtOrPrimary(int index) => At(index) ?? Primary;

        private int IndexOf(Screen screen) => Array.IndexOf(Screen.AllScreens, screen);


        /// <summary>
        /// Validate the monitors and removed those indexes that are not exist.
        /// </summary>
        /// <param name="monitors"></param>
        /// <param name="validatedMonitors"></param>
        /// <returns></returns>
        public bool ValidateMonitors(IList<int> monitors, out IList<int> validatedMonitors)
        {
            validatedMonitors = new List<int>();
            foreach (var s in monitors)
            {
                if (At(s) == null)
                {
                    validatedMonitors.Clear();
                    return false;
                }
                validatedMonitors.Add(s);
            }
            validatedMonitors = validatedMonitors.OrderBy(i => i).ToList();
            return true;
        }

        /// <summary>
        /// Check the specified monitors are valid for all screens.
        /// </summary>
        /// <param name="monitors"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool IsValidateMonitors(IList<int> monitors, out string message)
        {
            message = string.Empty;
            if (monitors != null && monitors.Any(s => At(s) is null))
                return false;
            return ValidateMonitors(AllMonitors.ToList(), monitors?.Select(s => At(s))?.ToList(), out message);
        }


        /// <summary>
        /// Check if the specified monitors are valid for the system.
        /// </summary>
        /// <param name="monitors"></param>
        /// <returns></returns>
        public IList<int> ValidateMonitors(IList<int> monitors)
        {
            if (IsValidateMonitors(monitors, out string _))
                return monitors;
            if (Primary != default)
                return new List<int> { Primary.Index };
            return new List<int>();
        }

        /// <summary>
        /// Get the specified window which monitor it belongs.
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public int GetMonitorFromWindow(IntPtr handle) => IndexOf(Screen.FromHandle(handle));

        private bool ValidateMonitors(List<IMonitor> allMonitors, List<IMonitor> selectedMonitors, out string message)
        {
            message = string.Empty;
            if (!(selectedMonitors?.Count > 1))
                return true;

            if (selectedMonitors?.Count > MULTIMON_MAX_COUNT)
            {
                message = localizer.GetString("MultiMonSelectionErrorExceedMaxCount.Text");
                return false;
            }
            if (!CheckAdjacent(allMonitors, selectedMonitors))
            {
                message = localizer.GetString("MultiMonSelectionErrorAdjacent.Text");
                return false;
            }

            return true;
        }

        private bool CheckAdjacent(List<IMonitor> allMonitors, List<IMonitor> selectedMonitors)
        {
            Rect rect = selectedMonitors.GetBounds();
            foreach (var monitor in allMonitors.Except(selectedMonitors))
            {
                Rect r = monitor.Bounds;
                r.Intersect(rect);
                if (r.Width > monitor.Bounds.Width / 2)
                {
                    if (r.Height > monitor.Bounds.Height / 2)
                    {
                        return false;
                    }
                }
            }
            return selectedMonitors.All(monitor => selectedMonitors.Any(s => monitor.IsNeighbor(s)));
        }
    }
}

using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class DesktopLayoutExtensions
    {
        public static DesktopLayout ToDesktopLayout(this ElbelixDesktopLayout layout)
        {
            return layout switch
            {
                ElbelixDesktopLayout.AllMonitors => DesktopLayout.AllMonitors,
                ElbelixDesktopLayout.Windowed => DesktopLayout.Windowed,
                ElbelixDesktopLayout.FullScreen => DesktopLayout.FullScreen,
                ElbelixDesktopLayout.FullScreenAllMonitors => DesktopLayout.FullScreenAllMonitors,
                ElbelixDesktopLayout.FullScreenMultiMonitor => DesktopLayout.FullScreenMultiMonitor,
                _ => DesktopLayout.AllMonitors
            };
        }

        public static ElbelixDesktopLayout ToElbelixDesktopLayout(this DesktopLayout layout)
        {
            return layout switch
            {
                DesktopLayout.AllMonitors => ElbelixDesktopLayout.AllMonitors,
                DesktopLayout.Windowed => ElbelixDesktopLayout.Windowed,
                DesktopLayout.FullScreen => ElbelixDesktopLayout.FullScreen,
                DesktopLayout.FullScreenAllMonitors => ElbelixDesktopLayout.FullScreenAllMonitors,
                DesktopLayout.FullScreenMultiMonitor => ElbelixDesktopLayout.FullScreenMultiMonitor,
                _ => ElbelixDesktopLayout.AllMonitors
            };
        }


        public static DesktopSize ToDesktopSize(this ElbelixSize @this)
        {
            return new DesktopSize(@this.Width, @this.Height);
        }

        public static ElbelixSize ToElbelixSize(this DesktopSize @this)
        {
            return new ElbelixSize { Width = @this.Width, Height = @this.Height };
        }
    }
}

/*
 * Converts desktop window layouts and desktop sizes between the contract types and the SDK types,
 * each in both directions.
 */
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.SDK;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class DesktopLayoutExtensions
    {
        public static DesktopLayout ToDesktopLayout(this ElbelixDesktopLayout layout)
        {
            // The five layouts map by name; unmatched SDK values become MultiMonitor.
            return layout switch
            {
                ElbelixDesktopLayout.MultiMonitor => DesktopLayout.MultiMonitor,
                ElbelixDesktopLayout.Windowed => DesktopLayout.Windowed,
                ElbelixDesktopLayout.Fullscreen => DesktopLayout.Fullscreen,
                ElbelixDesktopLayout.WindowLarge => DesktopLayout.WindowLarge,
                ElbelixDesktopLayout.WindowSmall => DesktopLayout.WindowSmall,
                _ => DesktopLayout.MultiMonitor
            };
        }

        public static ElbelixDesktopLayout ToElbelixDesktopLayout(this DesktopLayout layout)
        {
            // Same five-way mapping in reverse with the same MultiMonitor fallback, so every named
            // layout round-trips.
            return layout switch
            {
                DesktopLayout.MultiMonitor => ElbelixDesktopLayout.MultiMonitor,
                DesktopLayout.Windowed => ElbelixDesktopLayout.Windowed,
                DesktopLayout.Fullscreen => ElbelixDesktopLayout.Fullscreen,
                DesktopLayout.WindowLarge => ElbelixDesktopLayout.WindowLarge,
                DesktopLayout.WindowSmall => ElbelixDesktopLayout.WindowSmall,
                _ => ElbelixDesktopLayout.MultiMonitor
            };
        }


        /// <summary>
        /// Copies width and height into a new contract DesktopSize with no scaling or checks, so
        /// zero or negative dimensions pass through as they are.
        /// </summary>
        public static DesktopSize ToDesktopSize(this ElbelixSize @this)
        {
            return new DesktopSize(@this.Width, @this.Height);
        }

        /// <summary>
        /// Builds the SDK size with an object initializer; it is the inverse of ToDesktopSize.
        /// </summary>
        public static ElbelixSize ToElbelixSize(this DesktopSize @this)
        {
            return new ElbelixSize { Width = @this.Width, Height = @this.Height };
        }
    }
}

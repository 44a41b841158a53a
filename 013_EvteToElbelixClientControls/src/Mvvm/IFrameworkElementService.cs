/*
 * Describes a framework element through an interface: its requested and minimum sizes, visibility,
 * enabled and loaded state, its size and load events, and two ways to run an action, Async and
 * Sync.
 */
using System;
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public interface IFrameworkElementService
    {
        double Width { get; set; }
        double Height { get; set; }

        Visibility Visibility { get; set; }

        bool IsLoaded { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; set; }

        /// <summary>
        /// These actual sizes are read-only, unlike the requested Width and Height above.
        /// </summary>
        double ActualWidth { get; }
        double ActualHeight { get; }

        double MinWidth { get; set; }
        double MinHeight { get; set; }

        event SizeChangedEventHandler SizeChanged;
        event RoutedEventHandler Loaded;

        void Async(Action action);
        void Sync(Action action);
    }
}

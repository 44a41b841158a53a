using System;
using System.Windows;
using System.Windows.Threading;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

/// <summary>
/// Chooses a dispatcher and runs work on it, inline when already on that thread.
/// </summary>
public static class SafeDispatcher
{
    public static Dispatcher GetDispatcher(this DispatcherObject source)
    {
        // for winforms campact, Application.Current will be null
        if (Application.Current is not null)
        {
            return Application.Current.Dispatcher;
        }

        // WinExe will be null here because each InitializeComponent() will be overriden and the object won't be created
        if (source?.Dispatcher is not null)
        {
            return source.Dispatcher;
        }

        // for unittest, and a manual created wpf thread
        // source won't be used since can access from any thread.
        // datacontext can also access UIAccess component from other thread, as the DependencyObject.IsSealed is true
        return Dispatcher.CurrentDispatcher;
    }

    /// <summary>
    /// Returns the result boxed as object, not T.
    /// </summary>
    public static object? SafeInvoke<T>(this DispatcherObject source, Func<T> func)
    {
        var dispatcher = source.GetDispatcher();

        if (dispatcher.CheckAccess())
        {
            return func();
        }
        else
        {
            // Blocks until the UI thread runs the function; calling this while the UI thread waits
            // on this thread deadlocks.
            return dispatcher.Invoke(DispatcherPriority.Normal, func);
        }
    }

    public static void SafeInvoke(this DispatcherObject source, Action action)
    {
        var dispatcher = source.GetDispatcher();

        if (dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            _ = dispatcher.Invoke(DispatcherPriority.Normal, action);
        }
    }

    public static void BeginInvoke(this DispatcherObject source, Action action)
    {
        var dispatcher = source.GetDispatcher();
        // ContextIdle runs after layout and rendering work already queued; this never runs inline,
        // even on the UI thread.
        _ = dispatcher.BeginInvoke(action, DispatcherPriority.ContextIdle, null);
    }
}

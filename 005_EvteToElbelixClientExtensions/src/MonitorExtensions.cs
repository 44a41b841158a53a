/*
 * Computes screen rectangles from monitors. GetBounds unions the bounds of the non-null monitors,
 * and CalcDisplaySize maps indexes through the monitor service and falls back to the virtual
 * screen. IsNeighbor tests whether two monitors with different indexes line up on an edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions;

using Size = System.Windows.Size;
using Rect = System.Windows.Rect;

public static class MonitorExtensions
{
    public static Rect GetBounds(this IEnumerable<IMonitor>? monitors)
    {
        // An empty sequence also passes All, so it gives Rect.Empty before Aggregate, which throws
        // on an empty sequence when no seed is given.
        if (monitors == null || monitors.All(e => e == null))
        {
            return Rect.Empty;
        }

        return monitors.Where(e => e != null)
            .Select(e => e.Bounds)
            .Aggregate(
                (result, item) =>
                    Rect.Union(result, item));
    }

    public static Rect CalcDisplaySize(this IMonitorService monitorService, IEnumerable<int>? monitors)
    {
        // A null index list, an empty one, or indexes that all resolve to null end as Rect.Empty,
        // which then selects the whole virtual screen.
        var monitorsBounds = monitors?.Select(i => monitorService.At(i)).GetBounds() ?? Rect.Empty;
        if (monitorsBounds == Rect.Empty)
        {
            monitorsBounds = monitorService.VirtualScreen;
        }
        return monitorsBounds;
    }

    public static bool IsNeighbor(this IMonitor? @this, IMonitor? that)
    {
        if (@this == null || that == null)
        {
            return false;
        }

        // One coordinate per edge is compared exactly: a Left of 1920 matching the other's Right
        // of 1920 counts whatever the vertical positions.
        return
            @this.Index != that.Index
            && (@this.Bounds.Left == that.Bounds.Right
                || @this.Bounds.Top == that.Bounds.Bottom
                || @this.Bounds.Right == that.Bounds.Left
                || @this.Bounds.Bottom == that.Bounds.Top);
    }
}

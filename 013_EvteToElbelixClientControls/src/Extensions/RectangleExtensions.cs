using System;
using System.Collections.Generic;
using System.Windows;

using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.NativeMethods;

using Windows.Win32.Foundation;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public static class RectangleExtensions
{
    public static Rect ToRect(this RECT @this)
    {
        // RECT stores edges, Rect stores position and size.
        return new Rect(@this.left, @this.top, @this.Width(), @this.Height());
    }

    public static Rect ToRect(this System.Drawing.Rectangle @this)
    {
        return new Rect(@this.X, @this.Y, @this.Width, @this.Height);
    }

    public static System.Drawing.Rectangle ToRect(this Rect @this)
    {
        // Converts each value separately, so rounding of X and Width can each shift the right edge
        // by a pixel.
        return new System.Drawing.Rectangle(@this.X.ToInt32(), @this.Y.ToInt32(), @this.Width.ToInt32(), @this.Height.ToInt32());
    }

    public static Size ToSize(this System.Drawing.Size @this)
    {
        return new Size(@this.Width, @this.Height);
    }

    public static System.Drawing.Point ToPoint(this Point @this)
    {
        return new System.Drawing.Point(@this.X.ToInt32(), @this.Y.ToInt32());
    }

    public static Point CenterPoint(this Rect @this)
    {
        return new Point((@this.Left + @this.Right) / 2.0, (@this.Top + @this.Bottom) / 2.0);
    }

    /// <summary>
    /// Update the rectangle to place it in the center of the given rectangle
    /// </summary>
    public static void Center(this ref Rect @this, Rect rect)
    {
        @this = Center(rect, @this.Width, @this.Height);
    }

    /// <summary>
    /// Return a rectangle so that it will be placed in the center of the rect
    /// </summary>
    public static Rect Center(this Rect @this, double width, double height)
    {
        // Infinite sizes, such as an unconstrained measure, leave the rectangle unchanged.
        if (Double.IsInfinity(width) || Double.IsInfinity(height))
        {
            return @this;
        }

        // Example: in (0,0,100,50), a 40x20 box goes to (30,15).
        return new Rect(@this.Left + (@this.Width - width) / 2,
            @this.Top + (@this.Height - height) / 2,
            width, height);
    }

    /// <summary>
    /// Return a rectangle so that it will be placed in the center top of the rect
    /// </summary>
    public static Rect CenterTop(this Rect @this, double width, double height)
    {
        if (Double.IsInfinity(width) || Double.IsInfinity(height))
        {
            return @this;
        }

        return new Rect(@this.Left + (@this.Width - width) / 2,
            @this.Top,
            width, height);
    }

    /// <summary>
    /// Return a rectangle so that it will be placed in the center bottom of the rect
    /// </summary>
    public static Rect CenterBottom(this Rect @this, double width, double height)
    {
        if (Double.IsInfinity(width) || Double.IsInfinity(height))
        {
            return @this;
        }

        return new Rect(@this.Left + (@this.Width - width) / 2,
            @this.Bottom - height,
            width, height);
    }

    /// <summary>
    /// Scale rectagle at center
    /// </summary>
    public static void CenterScale(this ref Rect @this, double scaleX, double scaleY)
    {
        // Keep the original so the scaled size can be centred back over it; Scale alone scales
        // around the origin.
        var rect = @this;
        @this.Scale(scaleX, scaleY);
        @this.Center(rect);
    }

    /// <summary>
    /// Get the bounds of a set of rects
    /// </summary>
    public static Rect GetBounds(this IEnumerable<Rect> rects)
    {
        // Starts from Rect.Empty so the first Union adopts the first rectangle; no input returns
        // Rect.Empty.
        var bounds = Rect.Empty;
        foreach (var rect in rects)
        {
            bounds.Union(rect);
        }

        return bounds;
    }
}

// Stands in for the unserved ModernWpf library, written from this project's callers only.
// The project only imports this namespace; this small helper is what keeps it present.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace ModernWpf.Media.Animation
{
    /// <summary>Fades an element in from transparent; used when a ContentDialog is shown in place.</summary>
    public static class FadeInTransition
    {
        public static void Begin(UIElement element)
        {
            element?.BeginAnimation(UIElement.OpacityProperty,
                new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(150))) { FillBehavior = FillBehavior.Stop });
        }
    }
}

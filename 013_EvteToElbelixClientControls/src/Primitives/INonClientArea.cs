/*
 * Declares hit testing that turns a point into an integer result.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal interface INonClientArea
    {
        int HitTest(Point point);
    }
}

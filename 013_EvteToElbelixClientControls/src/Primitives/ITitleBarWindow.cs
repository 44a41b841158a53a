/*
 * Exposes read-only flags for whether a window may be closed, resized or moved.
 */
namespace EvteTo.Elbelix.Client.Controls.Primitives
{
    internal interface ITitleBarWindow
    {
        bool CanClose { get; }
        bool CanResize { get; }
        bool CanMove { get; }
    }
}

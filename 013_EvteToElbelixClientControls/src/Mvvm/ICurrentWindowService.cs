/*
 * Exposes a single window, the one an implementation treats as current.
 */
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public interface ICurrentWindowService
    {
        Window CurrentWindow { get; }
    }
}

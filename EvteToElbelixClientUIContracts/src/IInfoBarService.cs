/*
 * Shows an info bar over a native window handle and reports whether that bar was dismissed.
 */
using System;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IInfoBarService
    {
        bool GetDismissed(IntPtr hwnd);

        void Show(IntPtr hwnd, string content);
    }
}

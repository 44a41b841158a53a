using System.Windows;
using Prism.Services.Dialogs;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.Services;

/// <summary>
/// Handle to a dialog window shown by DialogServiceEx; it lets callers find out whether the window
/// is still open, bring it to the front or close it.
/// </summary>
public class DialogWindowEx : IDialogWindowEx
{
    private readonly IDialogWindow dialogWindow;

    public DialogWindowEx(IDialogWindow dialogWindow)
    {
        this.dialogWindow = dialogWindow;
    }

    /// <summary>
    /// True while the dialog's native window exists, i.e. from showing until it is closed.
    /// </summary>
    public bool IsWindow => (dialogWindow as Window)?.IsWindow() ?? false;

    /// <summary>
    /// Restores a minimized dialog and brings it to the foreground.
    /// </summary>
    public void Activate()
    {
        if (dialogWindow is Window window)
        {
            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }
            window.Activate();
        }
    }

    public void Close()
    {
        dialogWindow.Close();
    }
}

/*
 * Extends the Prism dialog service with a non-blocking show that returns the opened window wrapped
 * as IDialogWindowEx, so callers can keep a handle to it. Both public overloads go through one
 * private routine, which builds, wires and shows the window in the same order the base service
 * uses.
 */
using Prism.Ioc;
using Prism.Services.Dialogs;
using EvteTo.Elbelix.Client.UI.Contracts;

namespace EvteTo.Elbelix.Client.UI.Services;

public class DialogServiceEx : DialogService, IDialogServiceEx
{
    public DialogServiceEx(IContainerExtension containerExtension) : base(containerExtension)
    {

    }

    public IDialogWindowEx ShowModaless(string name, IDialogParameters parameters, Action<IDialogResult> callback)
    {
        return ShowModalessInternal(name, parameters, callback);
    }

    public IDialogWindowEx ShowModaless(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName)
    {
        return ShowModalessInternal(name, parameters, callback, windowName);
    }

    private IDialogWindowEx ShowModalessInternal(string name, IDialogParameters parameters,
        Action<IDialogResult> callback, string? windowName = null)
    {
        // A null parameter set is replaced with an empty one, so content setup always receives an
        // object.
        if (parameters is null)
        {
            parameters = new DialogParameters();
        }

        var dialogWindow = CreateDialogWindow(windowName);
        ConfigureDialogWindowEvents(dialogWindow, callback);
        ConfigureDialogWindowContent(name, dialogWindow, parameters);

        // Passing false shows the window without blocking. The method returns while the dialog is
        // still open, and the callback fires later through the events wired above.
        ShowDialogWindow(dialogWindow, false);
        return new DialogWindowEx(dialogWindow);
    }
}

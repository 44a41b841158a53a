/*
 * Extends Prism's IDialogService with modeless dialogs that return an IDialogWindowEx handle, so
 * callers can activate or close them later.
 */
using System;
using Prism.Services.Dialogs;

namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IDialogServiceEx : IDialogService
    {
        IDialogWindowEx ShowModaless(string name, IDialogParameters parameters, Action<IDialogResult> callback = null);

        /// <summary>
        /// Variant whose callback is required and which also takes a window name.
        /// </summary>
        IDialogWindowEx ShowModaless(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
    }
}

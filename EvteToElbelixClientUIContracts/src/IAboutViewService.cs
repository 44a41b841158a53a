/*
 * Shows the About view either as a dialog, returning its handle, or as a page.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IAboutViewService
    {
        IDialogWindowEx ShowDialog();

        void NavigateToPage();
    }
}

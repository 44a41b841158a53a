/*
 * Handle to a shown dialog: check whether it is still a window, activate it or close it.
 */
namespace EvteTo.Elbelix.Client.UI.Contracts
{
    public interface IDialogWindowEx
    {
        bool IsWindow { get; }

        void Activate();

        void Close();
    }
}

/*
 * Code-behind whose constructor only builds its visual content from the XAML.
 */
namespace EvteTo.Elbelix.Client.UI.Views;

public partial class ServerLogOffConfirmView
{
    public ServerLogOffConfirmView()
    {
        InitializeComponent();
    }
}

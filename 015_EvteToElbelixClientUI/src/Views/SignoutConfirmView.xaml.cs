/*
 * Code-behind whose constructor only calls InitializeComponent to load its XAML.
 */
namespace EvteTo.Elbelix.Client.UI.Views;

public partial class SignoutConfirmView
{
    public SignoutConfirmView()
    {
        InitializeComponent();
    }
}

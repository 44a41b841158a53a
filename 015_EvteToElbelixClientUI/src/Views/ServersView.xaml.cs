/*
 * Code-behind that loads the view's XAML and swallows preview mouse double-click events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvteTo.Elbelix.Client.UI.Views;

public partial class ServersView
{
    public ServersView()
    {
        InitializeComponent();
    }

    private void Button_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Marking the preview event handled keeps later double-click handlers from running unless
        // they accept handled events.
        e.Handled = true;
    }
}

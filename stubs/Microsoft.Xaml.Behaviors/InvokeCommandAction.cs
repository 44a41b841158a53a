// Stand-in for the Microsoft.Xaml.Behaviors.Wpf library, which is not served here; written from this
// project's callers only (StorageSharingSettingView: Command bound to LoadedCommand).
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Executes Command with CommandParameter when its trigger fires, if the command can execute.
    /// </summary>
    public class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            var command = Command;
            var commandParameter = CommandParameter;
            if (command != null && command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }
    }
}

// Stand-in for the unserved Prism library: only the members that this project calls.
using System;
using System.Threading;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Base of the delegate commands: CanExecuteChanged is raised on the synchronization context
    /// where the command was made, so bound controls update on their own thread.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (synchronizationContext != null && synchronizationContext != SynchronizationContext.Current)
            {
                synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }

        bool ICommand.CanExecute(object parameter) => CanExecuteCommand(parameter);

        void ICommand.Execute(object parameter) => ExecuteCommand(parameter);

        protected abstract bool CanExecuteCommand(object parameter);

        protected abstract void ExecuteCommand(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute() => executeMethod();

        public bool CanExecute() => canExecuteMethod();

        protected override bool CanExecuteCommand(object parameter) => CanExecute();

        protected override void ExecuteCommand(object parameter) => Execute();
    }

    /// <summary>
    /// A null command parameter becomes default(T), so value types and nullable value types work.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true)
        {
        }

        /// <summary>
        /// Unlike Prism, whose constructor throws InvalidCastException when T is a value type that
        /// is not Nullable, this stub accepts any T. A null command parameter then reaches the
        /// delegates as default(T), for example 0 when T is int, where Prism would never get that
        /// far.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            this.canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public void Execute(T parameter) => executeMethod(parameter);

        public bool CanExecute(T parameter) => canExecuteMethod(parameter);

        protected override bool CanExecuteCommand(object parameter) => CanExecute(parameter is null ? default : (T)parameter);

        protected override void ExecuteCommand(object parameter) => Execute(parameter is null ? default : (T)parameter);
    }
}

// Stand-in for the unserved Prism library: only the members that this project calls.
using System;
using System.ComponentModel;
using System.Windows;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters
    {
        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
    }

    internal sealed class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; } = new DialogParameters();
    }

    /// <summary>
    /// The view model of a dialog's view.
    /// </summary>
    public interface IDialogAware
    {
        string Title { get; }

        /// <summary>
        /// Raised by the view model to close its dialog with a result.
        /// </summary>
        event Action<IDialogResult> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    /// <summary>
    /// The window that hosts a dialog's view; a Window supplies all but Result.
    /// </summary>
    public interface IDialogWindow
    {
        object Content { get; set; }

        object DataContext { get; set; }

        IDialogResult Result { get; set; }

        event RoutedEventHandler Loaded;

        event CancelEventHandler Closing;

        event EventHandler Closed;

        void Show();

        bool? ShowDialog();

        void Close();
    }

    /// <summary>
    /// The dialog window used when no other is registered.
    /// </summary>
    public class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        public IDialogResult Result { get; set; }
    }

    public interface IDialogService
    {
    }

    /// <summary>
    /// Shows a view registered with RegisterDialog in a dialog window; the view's DataContext is
    /// its IDialogAware view model.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IContainerExtension containerExtension;

        public DialogService(IContainerExtension containerExtension)
        {
            this.containerExtension = containerExtension;
        }

        /// <summary>
        /// The IDialogWindow registered under windowName, or the default one for a null name.
        /// </summary>
        protected virtual IDialogWindow CreateDialogWindow(string windowName)
        {
            return string.IsNullOrEmpty(windowName)
                ? containerExtension.Resolve<IDialogWindow>()
                : containerExtension.Resolve<IDialogWindow>(windowName);
        }

        /// <summary>
        /// The view model can close the window through RequestClose once the window is loaded, and
        /// CanCloseDialog may refuse a close. After closing, the view model hears OnDialogClosed and
        /// the callback gets the window's result.
        /// </summary>
        protected virtual void ConfigureDialogWindowEvents(IDialogWindow dialogWindow, Action<IDialogResult> callback)
        {
            Action<IDialogResult> requestCloseHandler = result =>
            {
                dialogWindow.Result = result;
                dialogWindow.Close();
            };

            RoutedEventHandler loadedHandler = null;
            loadedHandler = (_, _) =>
            {
                dialogWindow.Loaded -= loadedHandler;
                if (dialogWindow.DataContext is IDialogAware dialogAware)
                {
                    dialogAware.RequestClose += requestCloseHandler;
                }
            };
            dialogWindow.Loaded += loadedHandler;

            CancelEventHandler closingHandler = (_, e) =>
            {
                if (dialogWindow.DataContext is IDialogAware dialogAware && !dialogAware.CanCloseDialog())
                {
                    e.Cancel = true;
                }
            };
            dialogWindow.Closing += closingHandler;

            EventHandler closedHandler = null;
            closedHandler = (_, _) =>
            {
                dialogWindow.Closed -= closedHandler;
                dialogWindow.Closing -= closingHandler;
                if (dialogWindow.DataContext is IDialogAware dialogAware)
                {
                    dialogAware.RequestClose -= requestCloseHandler;
                    dialogAware.OnDialogClosed();
                }
                callback?.Invoke(dialogWindow.Result ?? new DialogResult());
                dialogWindow.DataContext = null;
                dialogWindow.Content = null;
            };
            dialogWindow.Closed += closedHandler;
        }

        /// <summary>
        /// Resolves the view registered under dialogName, puts it and its view model into the
        /// window, and opens the view model with the parameters.
        /// </summary>
        protected virtual void ConfigureDialogWindowContent(string dialogName, IDialogWindow window, IDialogParameters parameters)
        {
            var content = containerExtension.Resolve<object>(dialogName);
            if (content is not FrameworkElement view || view.DataContext is not IDialogAware viewModel)
            {
                throw new InvalidOperationException($"The dialog '{dialogName}' must be a FrameworkElement whose DataContext is an IDialogAware.");
            }
            window.Content = view;
            window.DataContext = viewModel;
            if (window is Window host)
            {
                host.Title = viewModel.Title;
            }
            MvvmHelpers.ViewAndViewModelAction<IDialogAware>(view, d => d.OnDialogOpened(parameters));
        }

        protected virtual void ShowDialogWindow(IDialogWindow dialogWindow, bool isModal)
        {
            if (isModal)
            {
                dialogWindow.ShowDialog();
            }
            else
            {
                dialogWindow.Show();
            }
        }
    }
}

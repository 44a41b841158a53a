/*
 * A behavior that binds a private ServiceContext property to the element's DataContext. Each time
 * that value changes, it detaches from the old context's container, attaches to the new one and
 * then runs ServiceAttachedCommand with itself as the parameter. Subclasses register themselves in
 * OnServiceAttached and undo their subscriptions in OnServiceDetaching. A data context that is not
 * an IServiceClient passes a null container to OnServiceDetaching and skips OnServiceAttached.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Mvvm
{
    public abstract class ServiceBase<T> : Behavior<T> where T : DependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(ServiceBase<T>));

        public static readonly DependencyProperty ServiceAttachedCommandProperty =
            DependencyProperty.Register(nameof(ServiceAttachedCommand), typeof(ICommand), typeof(ServiceBase<T>));

        /// <summary>
        /// Only the binding set in OnAttached feeds this property, and its change callback drives
        /// the detach-then-attach sequence.
        /// </summary>
        private static readonly DependencyProperty ServiceContextProperty =
            DependencyProperty.Register("ServiceContext", typeof(IServiceClient), typeof(ServiceBase<T>),
                new PropertyMetadata(null,
                    (d, e) => ((ServiceBase<T>)d).OnServiceContextChanged(e)));

        protected abstract void OnServiceAttached(IServiceContainer container);

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public ICommand ServiceAttachedCommand
        {
            get => (ICommand)GetValue(ServiceAttachedCommandProperty);
            set => SetValue(ServiceAttachedCommandProperty, value);
        }

        protected virtual void OnServiceContextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching runs first so the previous context's handlers are removed before the new
            // attach adds them again.
            OnServiceDetaching((e.OldValue as IServiceClient)?.Container!);
            var newContainer = (e.NewValue as IServiceClient)?.Container;
            if (newContainer != null)
            {
                OnServiceAttached(newContainer);
            }
            ServiceAttachedCommand?.Execute(this);
        }

        public IServiceClient? ServiceClient => GetValue(ServiceContextProperty) as IServiceClient;
        protected IServiceContainer? Container => ServiceClient?.Container;

        protected override void OnAttached()
        {
            base.OnAttached();
            // base.OnAttached must run first so that AssociatedObject is set before it is used as
            // the binding source.
            BindingOperations.SetBinding(this,
                ServiceContextProperty,
                new Binding { Path = new PropertyPath("DataContext"), Source = AssociatedObject });
        }

        protected override void OnDetaching()
        {
            // Clearing the binding resets the value to null, which can fire the change callback.
            // Doing it before base.OnDetaching keeps AssociatedObject set while that callback
            // runs.
            BindingOperations.ClearBinding(this, ServiceContextProperty);
            base.OnDetaching();
        }

        protected virtual void OnServiceDetaching(IServiceContainer container)
        {
        }

        /// <summary>
        /// Async and Sync hand the action to extension helpers on the element and need an attached
        /// element.
        /// </summary>
        public void Async(Action action)
        {
            AssociatedObject!.BeginInvoke(action);
        }

        public void Sync(Action action)
        {
            AssociatedObject!.SafeInvoke(action);
        }
    }
}

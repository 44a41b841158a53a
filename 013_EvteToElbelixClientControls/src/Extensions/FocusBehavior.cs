using Microsoft.Xaml.Behaviors;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// A behavior for setting the focus on control which has this behavior attached.
    /// Binding to the isAutoFocused, setting it will also change this elements focused
    /// state and remove it from the previously focused element.
    /// </summary>
    public class FocusBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Gets or sets the binding.
        /// </summary>
        /// <value>
        /// The binding.
        /// </value>
        public object Binding
        {
            get { return GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }

        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(object), typeof(FocusBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(FocusBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets a value indicating whether [ListView selected item auto focused].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ListView selected item auto focused]; otherwise, <c>false</c>.
        /// </value>
        public bool ListViewSelectedItemAutoFocused
        {
            get { return (bool)GetValue(ListViewSelectedItemAutoFocusedProperty); }
            set { SetValue(ListViewSelectedItemAutoFocusedProperty, value); }
        }

        public static readonly DependencyProperty ListViewSelectedItemAutoFocusedProperty =
            DependencyProperty.Register("ListViewSelectedItemAutoFocused", typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false, OnListViewSelectedItemAutoFocusedChanged));

        /// <summary>
        /// Gets or sets the auto focused value.
        /// </summary>
        /// <value>
        /// The is auto focused value.
        /// </value>
        public bool IsAutoFocused
        {
            get { return (bool)GetValue(IsAutoFocusedProperty); }
            set { SetValue(IsAutoFocusedProperty, value); }
        }

        /// <summary>
        /// Registers the IsAutoFocused property. It defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsAutoFocusedProperty =
            DependencyProperty.Register("IsAutoFocused", typeof(bool), typeof(FocusBehavior), new PropertyMetadata(false));

        private UIElement element;

        /// <summary>
        /// Handles the attaching event. At this point we attach to the IsVisibleChanged
        /// event of the associated element.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            element = AssociatedObject;
            if (element != null)
            {
                element.IsVisibleChanged += OnIsVisibleChanged;
            }
        }

        /// <summary>
        /// Handles the detaching event. This will remove any event(s) that are attached.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (element != null)
            {
                element.IsVisibleChanged -= OnIsVisibleChanged;
            }

            if (window != null)
            {
                window.Activated -= OnActivated;
                window = null;
            }
        }

        Window window;

        /// <summary>
        /// Handles the Activated event of the window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnActivated(object sender, EventArgs e)
        {
            SetFocus();
            if (window != null)
            {
                window.Activated -= OnActivated;
                window = null;
            }
        }

        /// <summary>
        /// Handles the IsVisibleChanged event of the element.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus is applied on becoming visible, or deferred to window activation when the
            // window is not yet active.
            if ((bool)e.NewValue)
            {
                window = Window.GetWindow(element);

                //  If this behavior is handling popup dialog,
                //  because popup dialog is not owned by it's main window before it is showed,
                //  so when following code is called, its main window may be null.
                if (window?.IsActive == true)
                {
                    window = null;
                    SetFocus();
                }
                else if (window != null)
                {
                    // Subscribes once per visibility change; OnActivated unsubscribes after
                    // focusing.
                    window.Activated += OnActivated;
                }
            }
            else
            {
                // Hiding cancels any pending activation-based focus.
                if (window != null)
                {
                    window.Activated -= OnActivated;
                    window = null;
                }
            }
        }

        /// <summary>
        /// Sets the focus of the element if it is visible and either IsAutoFocused is true
        /// or the Binding and Value match. For now, this behavior is sufficient to support
        /// scenarios where you need to focus a single control, like the first input in a
        /// modal, or focusing an item in a ListView.
        /// </summary>
        private void SetFocus()
        {
            // If the element is not visible then we will exit.
            if (element?.IsVisible != true)
            {
                return;
            }

            // If we are auto focused or our binding/value match then proceed.
            if (IsAutoFocused || ConvertAndMatch(Binding, Value))
            {
                var scope = FocusManager.GetFocusScope(element);

                // If visible, altogether, then go with it otherwise drill into lists an so on.
                scope?.SetValue(FocusManager.FocusedElementProperty, element);

                // If the element is a listview, lets ask that guy to select one of its items.
                if (element is ListView)
                {
                    var listView = element as ListView;
                    SetListViewSelectedItemFocus(listView);
                }
            }
        }

        internal bool ConvertAndMatch(object state, object value)
        {
            object normalizedValue = value;
            string strValue = normalizedValue as string;
            // The bound value's runtime type drives conversion, so Value written as a string in
            // XAML can match, for example, an int or enum Binding.
            Type expectedType = state != null ? state.GetType() : null;

            // attempt conversion
            if (strValue != null && expectedType != null && expectedType != typeof(string))
            {
                var converter = TypeDescriptor.GetConverter(expectedType);
                if (converter != null && converter.CanConvertFrom(typeof(string)))
                {
                    try
                    {
                        // On conversion failure the raw string is compared instead, which only
                        // matches a string Binding.
                        normalizedValue = converter.ConvertFromString(null, strValue);
                    }
                    catch
                    {
                        // Suppress any exceptions occurring during the conversion; 
                        // we are not really concerned by this failing as we will continue to
                        // compare the values.
                    }
                }
            }

            // do the comparison
            return Equals(state, normalizedValue);
        }

        /// <summary>
        /// Called when [ListView selected item auto focused changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnListViewSelectedItemAutoFocusedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Fires only on a change to true; the element must be a ListView attached and its
                // window active.
                FocusBehavior behavior = d as FocusBehavior;

                //  The ListView may be behind a dialog which owner window is the ListView parent.
                //  So the GetWindow method may return the parent window instead of the dialog.
                if (!(behavior.element is ListView listView))
                {
                    return;
                }

                if (Window.GetWindow(listView)?.IsActive == true)
                {
                    behavior.SetListViewSelectedItemFocus(listView);
                }
            }
        }

        private void SetListViewSelectedItemFocus(ListView listView)
        {
            // Returns null when the container for the selected item has not been generated yet, or
            // when nothing is selected.
            var listViewItem = (ListViewItem)listView.ItemContainerGenerator.ContainerFromItem(listView.SelectedItem);

            // If the item is not null then focus it, otherwise continue to force it for later
            if (listViewItem?.IsVisible == true && !listViewItem.IsFocused)
            {
                listViewItem.Focus();
            }
            else if (listViewItem?.IsVisible != true)
            {
                // Defer the item focus setting until the next cycle. This can be the case, for example,
                // when the list view is in a bound collection control. In this case, the container items
                // (i.e. list view item) have not been created yet at this point of the code flow.
                listView.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() =>
                    {
                        var listViewItem = (ListViewItem)listView.ItemContainerGenerator.ContainerFromItem(listView.SelectedItem);
                        var window = Window.GetWindow(listView);
                        // The retry focuses the item only if the window is still active; no
                        // further retries follow.
                        if (listViewItem != null && window?.IsActive == true)
                        {
                            listViewItem.Focus();
                        }
                    }));
            }
        }
    }
}

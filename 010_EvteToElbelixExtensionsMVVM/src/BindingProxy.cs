/*
 * Holds one bindable Source value in a Freezable, so an instance declared in resources can take
 * part in bindings. Other elements can then reach the same value through the resource.
 */
using System.Windows;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable requires this override so WPF can create copies. It returns a new proxy with
        /// no Source set.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(object), typeof(BindingProxy),
                                        new PropertyMetadata(null));

        public static object GetSource(DependencyObject obj)
        {
            return obj.GetValue(SourceProperty);
        }

        public static void SetSource(DependencyObject obj, object value)
        {
            obj.SetValue(SourceProperty, value);
        }

        public object Source
        {
            get => GetSource(this);
            set => SetSource(this, value);
        }
    }
}

// Stands in for the unserved ModernWpf library, written from this project's callers only.
// Small helpers that build the few plain control templates in code (there is no Generic.xaml).
using System;
using System.Windows;
using System.Windows.Controls;

namespace ModernWpf.Controls
{
    internal static class Templates
    {
        /// <summary>
        /// Applies the built-in template as a current value: a Template set locally or by a style
        /// still takes precedence.
        /// </summary>
        internal static void ApplyDefault(Control control, ControlTemplate template)
        {
            if (control.Template == null)
            {
                control.SetCurrentValue(Control.TemplateProperty, template);
            }
        }

        internal static ControlTemplate Create(Type targetType, FrameworkElementFactory root)
        {
            var template = new ControlTemplate(targetType) { VisualTree = root };
            template.Seal();
            return template;
        }

        internal static FrameworkElementFactory Element<T>(string name = null) where T : FrameworkElement
        {
            var factory = new FrameworkElementFactory(typeof(T));
            if (name != null)
            {
                factory.Name = name;
            }
            return factory;
        }

        internal static FrameworkElementFactory Set(this FrameworkElementFactory factory, DependencyProperty property, object value)
        {
            factory.SetValue(property, value);
            return factory;
        }

        internal static FrameworkElementFactory Bind(this FrameworkElementFactory factory, DependencyProperty property, DependencyProperty source)
        {
            factory.SetValue(property, new TemplateBindingExtension(source));
            return factory;
        }

        internal static FrameworkElementFactory Add(this FrameworkElementFactory factory, params FrameworkElementFactory[] children)
        {
            foreach (var child in children)
            {
                factory.AppendChild(child);
            }
            return factory;
        }

        /// <summary>A Border that draws the control's Background, BorderBrush, BorderThickness and Padding.</summary>
        internal static FrameworkElementFactory Chrome(string name = null)
        {
            return Element<Border>(name)
                .Bind(Border.BackgroundProperty, Control.BackgroundProperty)
                .Bind(Border.BorderBrushProperty, Control.BorderBrushProperty)
                .Bind(Border.BorderThicknessProperty, Control.BorderThicknessProperty)
                .Bind(Border.PaddingProperty, Control.PaddingProperty);
        }

        /// <summary>A ContentPresenter showing the templated ContentControl's Content.</summary>
        internal static FrameworkElementFactory Presenter()
        {
            return Element<ContentPresenter>()
                .Bind(ContentPresenter.ContentProperty, ContentControl.ContentProperty)
                .Bind(ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty)
                .Bind(ContentPresenter.ContentTemplateSelectorProperty, ContentControl.ContentTemplateSelectorProperty)
                .Bind(FrameworkElement.HorizontalAlignmentProperty, Control.HorizontalContentAlignmentProperty)
                .Bind(FrameworkElement.VerticalAlignmentProperty, Control.VerticalContentAlignmentProperty);
        }
    }
}

/*
 * Builds a ModernWpf PathIcon whose Data is the Geometry found by key in IApplicationResources. An
 * empty key throws.
 */
using System;
using System.Windows.Markup;

using ModernWpf.Controls;

using Prism.Ioc;


namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class PathIconExtension : MarkupExtension
{
    public PathIconExtension(string resourceKey)
    {
        ResourceKey = resourceKey;
    }

    [ConstructorArgument("resourceKey")]
    public string ResourceKey { get; set; }

    public override object? ProvideValue(IServiceProvider serviceProvider)
    {
        if (string.IsNullOrEmpty(ResourceKey))
        {
            throw new ArgumentException("The PathIcon resource key is not set.");
        }

        // A new PathIcon is created per use, because one WPF element cannot appear under two
        // parents.
        return new PathIcon()
        {
            Data = ContainerLocator.Current.Resolve<IApplicationResources>().Lookup<System.Windows.Media.Geometry>(ResourceKey)
        };
    }
}

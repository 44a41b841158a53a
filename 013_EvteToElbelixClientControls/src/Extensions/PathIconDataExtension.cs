/*
 * Returns a Geometry looked up by key in IApplicationResources, for use directly in XAML. An empty
 * key throws.
 */
using System;
using System.Windows.Markup;
using System.Windows.Media;

using Prism.Ioc;


namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class PathIconDataExtension : MarkupExtension
{
    public PathIconDataExtension(string resourceKey)
    {
        ResourceKey = resourceKey;
    }

    [ConstructorArgument("resourceKey")]
    public string ResourceKey { get; set; }

    public override object? ProvideValue(IServiceProvider serviceProvider)
    {
        if (string.IsNullOrEmpty(ResourceKey))
        {
            throw new ArgumentException("The PathIcon data resource key is not set.");
        }

        // The service is resolved on every ProvideValue call, so the container must be ready
        // before the XAML loads.
        return ContainerLocator.Current.Resolve<IApplicationResources>().Lookup<Geometry>(ResourceKey);
    }
}

/*
 * Returns the geometry stored under a key in the application resources, for use as the data of a
 * path or icon.
 */
using System;
using System.Windows.Markup;
using ModernWpf.Controls;
using Prism.Ioc;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class PathIconDataExtension : MarkupExtension
    {
        public PathIconDataExtension(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        [ConstructorArgument("resourceKey")]
        public string ResourceKey { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(ResourceKey))
            {
                throw new ArgumentException("The PathIcon data resource key is not set.");
            }

            // The service is resolved on every evaluation, and the geometry is returned as is, not
            // wrapped in an element.
            return ContainerLocator.Current.Resolve<IApplicationResources>().Lookup<System.Windows.Media.Geometry>(ResourceKey);
        }
    }
}

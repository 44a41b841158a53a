/*
 * Builds an icon element from a geometry looked up by key in the application resources.
 */
using System;
using System.Windows.Markup;
using ModernWpf.Controls;
using Prism.Ioc;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class PathIconExtension : MarkupExtension
    {
        public PathIconExtension(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        [ConstructorArgument("resourceKey")]
        public string ResourceKey { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(ResourceKey))
            {
                throw new ArgumentException("The PathIcon resource key is not set.");
            }

            // A new icon is created on each evaluation, so each place in the markup gets its own
            // element while the geometry comes from the same lookup.
            return new PathIcon()
            {
                Data = ContainerLocator.Current.Resolve<IApplicationResources>().Lookup<System.Windows.Media.Geometry>(ResourceKey)
            };
        }
    }
}

/*
 * Markup extension that returns the localized string for a key, throwing when the key is empty or
 * has no resource.
 */
using System;
using System.Windows.Markup;
using Microsoft.Extensions.Localization;
using Prism.Ioc;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public class LocalizerExtension : MarkupExtension
    {
        /// <summary>
        /// Resolved once, when the class is first used, so the container must be ready before any
        /// markup uses this extension.
        /// </summary>
        private static IStringLocalizer localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();

        public LocalizerExtension(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        [ConstructorArgument("resourceKey")]
        public string ResourceKey { get; set; }
        
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(ResourceKey))
            {
                throw new ArgumentException($"The localized resource key is not set.");
            }

            var result = localizer.GetString(ResourceKey);
            // A missing entry throws instead of showing fallback text.
            if (result.ResourceNotFound)
            {
                throw new ArgumentException($"The resource '{ResourceKey}' not found.");
            }

            return result.Value;
        }
    }
}

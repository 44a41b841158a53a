/*
 * Returns the localized string for a key, using an IStringLocalizer resolved from the Prism
 * container. An empty key or a resource that is not found throws instead of yielding a value.
 */
using System;
using System.Windows.Markup;

using Microsoft.Extensions.Localization;

using Prism.Ioc;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class LocalizerExtension : MarkupExtension
{
    /// <summary>
    /// The localizer is resolved once, when the class is first used, so the container must already
    /// be set up before the first XAML using this extension loads.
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
            throw new ArgumentException("The localized resource key is not set.");
        }

        var localized = localizer.GetString(ResourceKey);
        if (localized.ResourceNotFound)
        {
            throw new ArgumentException("The resource '" + ResourceKey + "' not found.");
        }

        return localized.Value;
    }
}

using Microsoft.Extensions.Localization;
using Prism.Ioc;
using System;
using System.Windows.Markup;

namespace EvteTo.Elbelix.Client.Controls.Extensions
{
    /// <summary>
    /// A markup extension that finds the descriptions of all the values
    /// in a specified enum.
    /// </summary>
    public class EnumExtension : MarkupExtension
    {
        /// <summary>
        /// Initializes the EnumExtension
        /// </summary>
        /// <param name="enumType">Type of the enum</param>
        public EnumExtension(Type enumType)
        {
            EnumType = enumType;
        }

        /// <summary>
        /// The enum that should be inspected
        /// </summary>
        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        /// <summary>
        /// Returns the descriptions of all the values of the specified enum
        /// </summary>
        /// <param name="serviceProvider">the service provider</param>
        /// <returns>a string array of the enum values descriptions</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (EnumType == null)
                throw new ArgumentException("The enumeration's type is not set.");

            // Resolved from the Prism container at XAML load time, so the container must be
            // initialized before this markup is parsed.
            IStringLocalizer localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();

            if (localizer == null)
                return null;

            // The result is a string array of localized names, not enum values; binding to it
            // yields strings.
            return localizer.GetDisplayNames(EnumType);
        }
    }
}

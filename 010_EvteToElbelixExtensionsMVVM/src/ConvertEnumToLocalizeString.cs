/*
 * Gives enum values localized labels through an IStringLocalizer resolved from Prism's container
 * on every call. ConvertBack compares the text with the label of each value of the target enum
 * type and returns the first match, or the input unchanged when none matches.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Microsoft.Extensions.Localization;
using Prism.Ioc;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class ConvertEnumToLocalizeString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = value.GetType();
            if (!type.IsEnum)
            {
                throw new InvalidOperationException();
            }

            // Resolved on each conversion, so the container must be set up before any binding
            // using this converter is evaluated.
            var localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();
            return localizer?.GetDisplayName(value, type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();
            foreach (var item in Enum.GetValues(targetType))
            {
                // Enum.GetValues lists values by underlying number, so when two values share a
                // label, the one with the smaller number wins.
                if (localizer.GetDisplayName(item, targetType) == value?.ToString())
                {
                    return item;
                }
            }

            return value;
        }
    }
}

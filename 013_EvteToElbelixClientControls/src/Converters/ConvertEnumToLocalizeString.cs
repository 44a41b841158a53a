using System;
using System.Globalization;
using System.Windows.Data;
using Microsoft.Extensions.Localization;
using Prism.Ioc;
using EvteTo.Elbelix.Client.Controls.Extensions;

namespace EvteTo.Elbelix.Client.Controls.Converters;

/// <summary>
/// Binding a non-enum value throws rather than showing text.
/// </summary>
[ValueConversion(typeof(Enum), typeof(string))]
public class ConvertEnumToLocalizeString : IValueConverter
{
    // The value is an enum, so convert this to its localized display name for display in the combobox
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var type = value.GetType();
        if (!type.IsEnum)
        {
            throw new InvalidOperationException();
        }

        // The localizer comes from the Prism container, so a container must be set up before this
        // converter runs.
        var localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();
        return localizer is not null 
            ? localizer.GetDisplayName(value, type) 
            : null;
    }

    // The string is the localized display name of the enum, so convert it back to find the value for the enum.
    public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var localizer = ContainerLocator.Current.Resolve<IStringLocalizer>();
        // Linear search matching the localized name against each enum value; the first match wins
        // if two names are equal.
        foreach (var val in Enum.GetValues(targetType))
        {
            if (localizer.GetDisplayName(val, targetType) == value?.ToString())
            {
                return val;
            }
        }
        // With no match the input string is returned as it is, not an enum value.
        return value;
    }
}

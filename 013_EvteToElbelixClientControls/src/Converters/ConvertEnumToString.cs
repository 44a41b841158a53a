using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace EvteTo.Elbelix.Client.Controls.Converters;

using EvteTo.Elbelix.Client.Controls.Extensions;

/// <summary>
/// Binding a non-enum value throws.
/// </summary>
[ValueConversion(typeof(Enum), typeof(string))]
public class ConvertEnumToString : IValueConverter
{
    // The value is an enum, so convert this to its descriptive string (or its .ToString()) for display in the combobox
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (!value.GetType().IsEnum)
        {
            throw new InvalidOperationException();
        }

        return EnumDescription.GetDescription((Enum)value);
    }

    // The string is just the text of the enum, so convert it back to find the value for the enum.
    public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A field with a Description is matched by its description only; the field name is tried
        // only when there is none.
        foreach (var field in targetType.GetFields())
        {
            if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute descriptionAttribute)
            {
                if (descriptionAttribute.Description == value?.ToString())
                {
                    return field.GetValue(null);
                }
            }
            else if (field.Name == value?.ToString())
            {
                return field.GetValue(null);
            }
        }
        // With no match the text itself is returned; null input returns null.
        return value?.ToString();
    }
}

/*
 * Shows an enum value as the text from EnumDescription.GetDescription and maps text back by
 * scanning the members of the target enum type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class ConvertEnumToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws here before the type check, and a value that is not an enum
            // throws InvalidOperationException.
            if (!value.GetType().IsEnum)
            {
                throw new InvalidOperationException();
            }

            return EnumDescription.GetDescription((Enum)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A member with a Description attribute matches only its description text, and a
            // member without one matches only its name. For example, Large with description Big
            // matches "Big" but not "Large". The first match in field order wins.
            foreach (var fieldInfo in targetType.GetFields())
            {
                if (Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute)) is DescriptionAttribute
                    attribute)
                {
                    if (attribute.Description == value?.ToString())
                    {
                        return fieldInfo.GetValue(null);
                    }
                }
                else
                {
                    if (fieldInfo.Name == value?.ToString())
                    {
                        return fieldInfo.GetValue(null);
                    }
                }
            }

            // With no match, the input text is returned as it is, not an enum value.
            return value?.ToString();
        }
    }
}

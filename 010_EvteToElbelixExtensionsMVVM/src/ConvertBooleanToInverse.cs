/*
 * Negates a bool in both directions, so a two-way binding writes back the inverse of what it
 * displays.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class ConvertBooleanToInverse : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value throws on the unboxing cast.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}

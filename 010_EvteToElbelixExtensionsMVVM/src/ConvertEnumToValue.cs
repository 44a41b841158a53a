/*
 * Binds an enum as its integer value and turns an integer back into an enum of the binding's
 * target type.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(Enum), typeof(int))]
    public class ConvertEnumToValue : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An enum whose underlying value lies outside the int range throws OverflowException.
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enum.ToObject does not check that the number names a defined member, so 99 yields an
            // enum holding 99.
            return Enum.ToObject(targetType, value);
        }
    }
}

/*
 * Combines several bound values into one boolean for a WPF multi-binding: the result is true only
 * when every value is a bool holding true, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EvteTo.Elbelix.Client.Controls.Converters
{
    public class LogicalAndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool b = false;

            // The loop stops at the first value that is not a bool or is false, so an empty values
            // array skips it and yields true.
            foreach (var value in values)
            {
                if (value is bool)
                {
                    b = (bool)value;
                }
                else
                {
                    return false;
                }

                if (!b)
                {
                    return false;
                }
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

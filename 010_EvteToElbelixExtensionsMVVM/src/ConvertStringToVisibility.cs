/*
 * Three converters that test whether a string is null or empty, giving Collapsed or Visible, true
 * when empty, and true when not empty. Whitespace counts as not empty. ConvertBack throws in all
 * three, so they fit only one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(string), typeof(Visibility))]
    public class ConvertStringToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null counts as empty and gives Collapsed, " " gives Visible, and a non-string value
            // throws on the cast.
            return string.IsNullOrEmpty((string)value) ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class ConvertEmptyStringToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True for null or an empty string, so "a" gives false.
            return string.IsNullOrEmpty((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class ConvertNotEmptyStringToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The exact negation of ConvertEmptyStringToBool, so "a" gives true and null gives
            // false.
            return !string.IsNullOrEmpty((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Maps a value that converts to true onto Visible and everything else onto Collapsed, including
 * values that cannot be converted. ConvertBack maps Visible to true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class ConvertVisibleToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean treats null as false and nonzero numbers as true, and it
                // accepts the strings True and False. For example, 2 gives Visible, while "yes"
                // throws, is caught, and gives Collapsed.
                return System.Convert.ToBoolean(value) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden and Collapsed both give false. A value that is not a Visibility throws on the
            // cast.
            return (Visibility)value == Visibility.Visible;
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace EvteTo.Elbelix.Client.Controls.Converters;

//
// Summary:
//     Converts a Boolean to/from a Visibility.
[ValueConversion(typeof(bool), typeof(Visibility))]
public class BooleanToCollapsedVisibilityConverter : IValueConverter
{
    //
    // Summary:
    //     Converts a Boolean to a Visibility enumeration value.
    //
    // Parameters:
    //   value:
    //     The System.Boolean value to convert.
    //
    //   targetType:
    //     The target type, which should be the System.Windows.Visibility type.
    //
    //   parameter:
    //     This parameter is not used.
    //
    //   culture:
    //     This parameter is not used.
    //
    // Returns:
    //     A Visibility.Collapsed value if value is a Boolean with a value of true; otherwise,
    //     if value is a Boolean with a value of false, the converter returns Visibility.Visible.
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Convert.ToBoolean accepts bools, numbers and "True"/"False" strings; unconvertible input
        // lands in the catch.
        try
        {
            // Inverted mapping: true hides the element.
            return (System.Convert.ToBoolean(value) ? Visibility.Collapsed : Visibility.Visible);
        }
        catch 
        { }
        // Null converts to false and so gives Visible, but input that cannot be converted gives
        // Collapsed.
        return Visibility.Collapsed;
    }

    //
    // Summary:
    //     Converts a Visibility enumeration value to a Boolean value.
    //
    // Parameters:
    //   value:
    //     The System.Windows.Visibility value to test.
    //
    //   targetType:
    //     The target type, which should be the System.Boolean type.
    //
    //   parameter:
    //     This parameter is not used.
    //
    //   culture:
    //     This parameter is not used.
    //
    // Returns:
    //     false if value is a Visibility with a value of Visibility.Visible; otherwise
    //     the converter returns true.
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => (((Visibility)value) != Visibility.Visible);
}

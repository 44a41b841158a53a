/*
 * Turns a non-empty string from a binding into a BitmapImage, trying a relative URI first and then
 * an absolute one, and yields null for non-strings, empty strings or text that parses as neither.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvteTo.Elbelix.Client.Controls.Converters;

[ValueConversion(typeof(string), typeof(ImageSource))]
public class ConvertUriStringToImage : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not string uriString || string.IsNullOrEmpty(uriString))
        {
            return null;
        }
        // Could be relative or absolute path
        if (Uri.TryCreate(uriString, UriKind.Relative, out var relativeUri) || Uri.TryCreate(uriString, UriKind.Absolute, out relativeUri))
        {
            return new BitmapImage(relativeUri);
        }
        return null;
    }

    /// <summary>
    /// Going back only gives the image's ToString text, or null when the value is not an
    /// ImageSource.
    /// </summary>
    public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => (value as ImageSource)?.ToString();
}

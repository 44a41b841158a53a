/*
 * Turns a string address into a BitmapImage for image bindings. Null, empty or unparsable strings
 * give null, and ConvertBack returns the image source's ToString text.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class ConvertUriStringToImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value as string;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // A string that parses as a relative address is used as one. Only strings that fail
            // that, such as those carrying a scheme, are tried as absolute.
            if (Uri.TryCreate(url, UriKind.Relative, out var uri) ||
                Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                // create image from provided uri
                return new BitmapImage(uri);
            }

            return null; // must be invalid uri, can't create image
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ImageSource)?.ToString();
        }
    }
}

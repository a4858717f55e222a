/*
 * Converts a bound byte array into an image source, and shows a bundled file image when the value
 * is null. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Converters
{
    public class ByteToSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return ImageSource.FromFile("multibiometrics_user");
            }

            // The factory delegate creates a new MemoryStream each time the image source reads the
            // data.
            return ImageSource.FromStream(() => new MemoryStream(value as byte[]));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Turns a null check into a boolean for bindings. The converter parameter chooses which way the
 * check points.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Converters
{
    public class NullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With the parameter "true", a null value gives true. With any other parameter,
            // including none, a non-null value gives true.
            return (string)parameter == "true" ? value == null : value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

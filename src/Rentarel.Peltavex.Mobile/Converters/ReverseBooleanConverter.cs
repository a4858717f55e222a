/*
 * Inverts a bound boolean. Converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Converters
{
    public class ReverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unboxing cast, so a null or non-bool value throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

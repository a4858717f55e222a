/*
 * Turns whether a bound string has content into a boolean. The converter parameter can invert the
 * result.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Converters
{
    public class StringToBooleanCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resultString = (string)value;
            // With the parameter "true", a null or empty string gives true. Otherwise a non-empty
            // string gives true, so "" with no parameter gives false.
            return (parameter != null && (string)parameter == "true") 
                ? string.IsNullOrEmpty(resultString) : !string.IsNullOrEmpty(resultString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

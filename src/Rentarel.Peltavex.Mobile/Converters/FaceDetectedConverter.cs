/*
 * Maps a boolean binding to one of two image file names: true gives facedetected.png and false
 * gives mask.png. Converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.Converters
{
    public class FaceDetectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so a null or non-bool value throws.
            var face = (bool)value;
            return face ? "facedetected.png" : "mask.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

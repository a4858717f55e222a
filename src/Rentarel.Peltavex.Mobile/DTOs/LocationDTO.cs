/*
 * Location reply with coordinates, an optional accuracy and an error text.
 */
namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class LocationDTO
    {
        public double[] Coordinates { get; set; }

        public double? Accuracy { get; set; }

        public string ErrorMessage { get; set; }
    }
}

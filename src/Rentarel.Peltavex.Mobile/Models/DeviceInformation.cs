/*
 * Plain record of device manufacturer, model, platform and version.
 */
namespace Rentarel.Peltavex.Mobile.Models
{
    public class DeviceInformation
    {
        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string Platform { get; set; }
        
        public string Version { get; set; }

        /// <summary>
        /// Gives one line in the form Manufacturer=…, Model=…, Platform=…, Version=…
        /// </summary>
        public override string ToString()
        {
            return $"Manufacturer={Manufacturer}, Model={Model}, Platform={Platform}, Version={Version}";
        }
    }
}

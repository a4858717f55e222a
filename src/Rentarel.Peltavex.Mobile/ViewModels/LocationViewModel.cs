/*
 * Finds the device's current position and turns coordinates into an address using
 * Xamarin.Essentials. GetCurrentLocation prefers a cached fix and falls back to a live query. It
 * turns platform failures into exceptions with Portuguese user messages, while GetCurrentAddress
 * returns null on any failure instead of throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class LocationViewModel : BaseViewModel
    {
        public LocationViewModel()
        {
        }

        public async Task<Location> GetCurrentLocation()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                // A cached fix is reused only if its accuracy is known and under 100 and it is
                // less than five minutes old. For example, accuracy 30 recorded 3 minutes ago is
                // returned, but the same fix recorded 6 minutes ago triggers a fresh request.
                if (location != null &&
                    (location.Accuracy.HasValue && location.Accuracy.Value < 100 &&
                    (DateTime.UtcNow.Subtract(location.Timestamp.DateTime).TotalMinutes < 5)))
                    return location;

                return await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best));

            }
            catch (FeatureNotEnabledException)
            {
                throw new Exception("Não conseguimos te encontrar, verifique se a localização do celular está ativa");
            }
            catch (PermissionException)
            {
                throw new Exception("Para prosseguir é necessário permitir acesso ao serviço de geolocalização");
            }
            catch (Exception)
            {
                throw new Exception("Não foi possível detectar sua localização, tente novamente em breve");
            }
        }

        public async Task<Placemark> GetCurrentAddress(double lat, double lng)
        {
            try
            {
                // Yields the first placemark, or null when the lookup finds none.
                return (await Geocoding.GetPlacemarksAsync(lat, lng)).FirstOrDefault();
            }
            catch (FeatureNotSupportedException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

// Stand-in for Xamarin.Essentials (the phone's sensors and dialogs; not served here).
// What the GPS, the geocoder, the phone's user and the share sheet do is set by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public double? Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public enum GeolocationAccuracy { Best }

    public class GeolocationRequest
    {
        /// <summary>
        /// The accuracy is dropped in this stub, unlike Xamarin.Essentials, whose request keeps it
        /// as DesiredAccuracy.
        /// </summary>
        public GeolocationRequest(GeolocationAccuracy accuracy) { }
    }

    public class FeatureNotEnabledException : Exception { }

    public class FeatureNotSupportedException : Exception { }

    public class PermissionException : Exception
    {
        public PermissionException(string message) : base(message) { }
    }

    public static class Geolocation
    {
        // Host side: the fix the GPS finds now, whether location is on, and the fix handed out last.
        public static Location Fix { get; set; }
        public static bool IsEnabled { get; set; } = true;
        public static Location LastKnown { get; set; }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(LastKnown);

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            if (!Permissions.Granted.Contains(nameof(Permissions.LocationWhenInUse)))
                throw new PermissionException("LocationWhenInUse permission was not granted");
            if (!IsEnabled) throw new FeatureNotEnabledException();
            return Task.FromResult(LastKnown = Fix);
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }
    }

    public static class Geocoding
    {
        // Host side: the places the geocoder knows.
        public static List<Placemark> Placemarks { get; } = new List<Placemark>();

        // Nearest first, on an equirectangular approximation.
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            // Every known placemark comes back however far it is, unlike Xamarin.Essentials, whose
            // platform geocoder looks up the given point; at latitude 60 the scale is 0.5, so a
            // degree of longitude weighs half a degree of latitude.
            var scale = Math.Cos(latitude * Math.PI / 180);
            return Task.FromResult<IEnumerable<Placemark>>(Placemarks.OrderBy(p =>
                Math.Pow(p.Location.Latitude - latitude, 2) + Math.Pow((p.Location.Longitude - longitude) * scale, 2)).ToList());
        }
    }

    public enum PermissionStatus { Denied, Granted }

    public static class Permissions
    {
        // Host side: the permissions (by class name) that the phone's user allows when asked, and those granted so far.
        public static HashSet<string> Allowed { get; } = new HashSet<string>();
        public static HashSet<string> Granted { get; } = new HashSet<string>();

        public abstract class BasePermission
        {
            public Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(Granted.Contains(GetType().Name) ? PermissionStatus.Granted : PermissionStatus.Denied);

            public Task<PermissionStatus> RequestAsync()
            {
                if (Allowed.Contains(GetType().Name)) Granted.Add(GetType().Name);
                return CheckStatusAsync();
            }
        }

        public abstract class BasePlatformPermission : BasePermission { }

        public class Camera : BasePlatformPermission { }
        public class LocationWhenInUse : BasePlatformPermission { }
        public class Media : BasePlatformPermission { }
        public class Microphone : BasePlatformPermission { }
        public class NetworkState : BasePlatformPermission { }
        public class Phone : BasePlatformPermission { }
        public class Photos : BasePlatformPermission { }
        public class StorageRead : BasePlatformPermission { }
        public class StorageWrite : BasePlatformPermission { }
        public class Vibrate : BasePlatformPermission { }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        // Host side: the phone's share sheet.
        public static event Action<ShareTextRequest> Requested;

        public static Task RequestAsync(ShareTextRequest request)
        {
            Requested?.Invoke(request);
            return Task.CompletedTask;
        }
    }
}

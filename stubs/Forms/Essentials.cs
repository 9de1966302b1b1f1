// Stand-in for Xamarin.Essentials: geolocation (the phone's last known location, a setting), geocoding from the
// gazetteer (gazetteer.json: reverse = nearest place, forward = name or postcode match), the launcher and browser
// (recorded as opened), preferences in memory, the file picker (a file the host sets), permissions (granted) and the
// exception types the app catches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Each API answers at once from state held by Phone or from the embedded gazetteer, with no
    /// device or user involved; only GetLocationsAsync yields before it answers. Gazetteer loads
    /// its places once, on first use, and serves both reverse and forward geocoding.
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Placemark
    {
        public Location Location { get; set; }
        public string FeatureName { get; set; }
        public string SubLocality { get; set; }
        public string Locality { get; set; }
        public string SubAdminArea { get; set; }
        public string AdminArea { get; set; }
        public string PostalCode { get; set; }
        public string CountryName { get; set; }
    }

    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            var location = Phone.LastKnownLocation;
            return Task.FromResult(location == null ? null : new Location(location.Latitude, location.Longitude));
        }
    }

    public static class Geocoding
    {
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var place = Gazetteer.Nearest(latitude, longitude);
            return Task.FromResult<IEnumerable<Placemark>>(place == null ? new Placemark[0] : new[] { place });
        }

        // The platform looks the name up off the caller's turn: the caller goes on before the answer comes.
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            await Task.Yield();
            return Gazetteer.Search(address).Select(p => p.Location).ToList();
        }
    }

    // The places of gazetteer.json, each read as a Placemark.
    internal static class Gazetteer
    {
        static readonly Lazy<List<Placemark>> Places = new Lazy<List<Placemark>>(Load);

        static List<Placemark> Load()
        {
            using var stream = typeof(Gazetteer).Assembly.GetManifestResourceStream("gazetteer.json");
            using var document = JsonDocument.Parse(stream);
            string Text(JsonElement place, string name) => place.TryGetProperty(name, out var value) ? value.GetString() : null;
            return document.RootElement.EnumerateArray().Select(place => new Placemark
            {
                Location = new Location(place.GetProperty("Latitude").GetDouble(), place.GetProperty("Longitude").GetDouble()),
                FeatureName = Text(place, "FeatureName"),
                SubLocality = Text(place, "SubLocality"),
                Locality = Text(place, "Locality"),
                SubAdminArea = Text(place, "SubAdminArea"),
                AdminArea = Text(place, "AdminArea"),
                PostalCode = Text(place, "PostalCode"),
                CountryName = Text(place, "CountryName")
            }).ToList();
        }

        public static Placemark Nearest(double latitude, double longitude)
        {
            return Places.Value.OrderBy(p => Distance(p.Location, latitude, longitude)).FirstOrDefault();
        }

        // Places whose names or postcode appear in the text, or contain it; the best match first.
        public static IEnumerable<Placemark> Search(string text)
        {
            var query = (text ?? "").Trim();
            if (query.Length == 0)
                return new Placemark[0];
            int Score(Placemark p) => new[] { p.FeatureName, p.SubLocality, p.Locality, p.SubAdminArea, p.AdminArea, p.PostalCode }
                .Count(name => !string.IsNullOrEmpty(name) && (query.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0));
            return Places.Value.Select(p => (Place: p, Score: Score(p))).Where(x => x.Score > 0)
                .OrderByDescending(x => x.Score).Select(x => x.Place).ToList();
        }

        // Great-circle distance in kilometres.
        static double Distance(Location a, double latitude, double longitude)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(latitude - a.Latitude);
            var dLon = Radians(longitude - a.Longitude);
            var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(Radians(a.Latitude)) * Math.Cos(Radians(latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Phone.Open(uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.ToString());

        /// <summary>
        /// This always returns true, whereas Essentials returns false when no app on the device can
        /// open the URI.
        /// </summary>
        public static Task<bool> TryOpenAsync(string uri)
        {
            Phone.Open(uri);
            return Task.FromResult(true);
        }

        public static Task<bool> TryOpenAsync(Uri uri) => TryOpenAsync(uri.ToString());
    }

    public static class Preferences
    {
        public static string Get(string key, string defaultValue)
        {
            lock (Phone.Preferences)
                return Phone.Preferences.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (Phone.Preferences)
                Phone.Preferences[key] = value;
        }

        public static void Remove(string key)
        {
            lock (Phone.Preferences)
                Phone.Preferences.Remove(key);
        }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }

    public static class FilePicker
    {
        // The file the user picks (Phone.PickedFile), or null when the picker is cancelled.
        public static Task<FileResult> PickAsync()
        {
            var path = Phone.PickedFile;
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationAlways : BasePermission
        {
        }

        /// <summary>
        /// Essentials prompts the user and may return Denied; here the status is always Granted,
        /// whatever the type argument.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }
}

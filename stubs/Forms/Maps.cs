// Stand-in for Xamarin.Forms.Maps: a Map element holding its pins, map elements (polylines) and visible region, and a
// Geocoder that answers from the gazetteer (gazetteer.json). Nothing is drawn; the screen lists what a map holds.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
    }

    public sealed class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }

    public enum PinType
    {
        Generic,
        Place,
        SavedPin,
        SearchResult
    }

    public class PinClickedEventArgs : EventArgs
    {
        public bool HideInfoWindow { get; set; }
    }

    public class Pin : Element
    {
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }

        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        // A tap on the pin's marker; true when a handler hid the info window.
        public bool SendMarkerClick()
        {
            var args = new PinClickedEventArgs();
            MarkerClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }
    }

    public abstract class MapElement : Element
    {
        public Color StrokeColor { get; set; } = Color.Default;
        public float StrokeWidth { get; set; } = 5;
    }

    public class Polyline : MapElement
    {
        public IList<Position> Geopath { get; } = new List<Position>();
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new List<Pin>();
        public IList<MapElement> MapElements { get; } = new List<MapElement>();

        // Where the map looks: set by MoveToRegion, by the app or by the user moving the map.
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }

    public class Geocoder
    {
        // The address of the nearest gazetteer place, as one line.
        public Task<IEnumerable<string>> GetAddressesForPositionAsync(Position position)
        {
            var place = Gazetteer.Nearest(position.Latitude, position.Longitude);
            IEnumerable<string> addresses = place == null ? new string[0] : new[]
            {
                $"{place.FeatureName}, {place.SubLocality}, {place.Locality}, {place.AdminArea} {place.PostalCode}, {place.CountryName}"
            };
            return Task.FromResult(addresses);
        }
    }
}

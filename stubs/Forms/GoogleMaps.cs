// Stand-in for Xamarin.Forms.GoogleMaps: the app makes its Geocoder and never uses it.
namespace Xamarin.Forms.GoogleMaps
{
    public class Geocoder
    {
    }
}

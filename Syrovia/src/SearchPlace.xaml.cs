/*
 * Finds a place from text typed in the search box or from the device's last known location, then
 * opens the next page with its address and coordinates. Each text change geocodes the text forward
 * to locations, reverse-geocodes each one into placemarks and lists them in placelist. Tapping a
 * placemark or using the current location both go through showplace. sourtypeh, set only by the
 * second constructor, is what decides which page comes next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    // Finds a place by name (or the current location): from a header it goes on to MAPCL, from LocateMe's Change
    // (with a sourtype) back to LocateMe.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPlace : ContentPage
    {
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string mcategoryh { get; set; }
        public string sourtypeh { get; set; }
        /// <summary>
        /// lat and longt are accepted but not stored; only address is used, to fill the search box.
        /// </summary>
        public SearchPlace(string address, string uname, string regid, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            regidh = regid;
            mcategoryh = mcategory;
            searchplace.Text = address;
        }

        /// <summary>
        /// Chains with an empty address and coordinates; sourtypeh is then set non-null, which
        /// makes showplace go to LocateMe.
        /// </summary>
        public SearchPlace(string uname, string regid, string mcategory, string sourtype) : this("", uname, regid, "", "", mcategory)
        {
            sourtypeh = sourtype;
        }

        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var places = new List<Placemark>();
                // An empty or cleared box yields an empty list, which clears the shown results.
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    // Every match adds all of its placemarks, so two matching locations with three
                    // placemarks each list six entries.
                    foreach (var location in await Geocoding.GetLocationsAsync(e.NewTextValue))
                    {
                        places.AddRange(await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude));
                    }
                }
                if (searchplace.Text != e.NewTextValue) return; // an older lookup, the box has moved on
                placelist.ItemsSource = places;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void usecurloc_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Null when no location is cached; then, as when no placemark is found, nothing
                // happens.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    var place = (await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude))?.FirstOrDefault();
                    if (place != null)
                    {
                        await showplace(place, location);
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void placelist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var place = (Placemark)e.Item;
            // Uses the tapped placemark's own Location, not the location the search produced.
            await showplace(place, place.Location);
        }

        private async Task showplace(Placemark place, Location location)
        {
            // Null parts turn into empty text, so a placemark with no SubLocality gives two spaces
            // in a row, e.g. "12  Town 123456".
            string address = $"{place.FeatureName} {place.SubLocality} {place.Locality} {place.PostalCode}";
            if (sourtypeh == null)
            {
                // Coordinates are passed as strings printed with the current culture.
                await Navigation.PushAsync(new MAPCL(address, UserIDH, regidh, location.Latitude.ToString(), location.Longitude.ToString(), mcategoryh));
            }
            else
            {
                await Navigation.PushAsync(new LocateMe(address, UserIDH, regidh, location.Latitude.ToString(), location.Longitude.ToString(), mcategoryh, sourtypeh));
            }
        }
    }
}

/*
 * Shows a map page for picking an address and sends the chosen place on to the address-entry page.
 * The constructor stores the user and category values. It starts showmap, which centres the map on
 * a geocoded search address or, with no address, on the device's last known location. showloc
 * separately fills a postal-code label. The fields addressh, lath and longth carry the current
 * place. showmap and the locate button overwrite them, and they are forwarded when a pin is tapped
 * or the save button succeeds. The save button first sends the place to a REST service.
 */
using Syrovia.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;


namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocateMe : ContentPage
    {
        /// <summary>
        /// A null or empty value means no signed-in user; it picks the login page over the profile
        /// page and decides the menu image.
        /// </summary>
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string addressh { get; set; }
        /// <summary>
        /// The current latitude, which starts from the constructor argument and is replaced by
        /// showmap or the locate button.
        /// </summary>
        public double lath { get; set; }
        public double longth { get; set; }
        public string mcategoryh { get; set; }
        public string sourtypeh { get; set; }
        public LocateMe(string address,string uname,string regid,string lat,string longt,string mcategory,string sourtype)
        {
            // Must run first, because showmap, showloc and the image change all use controls
            // declared in the XAML.
            InitializeComponent();
            // showmap runs only until its first await before returning here, so the coordinates
            // parsed below may be replaced once it resumes.
            showmap(address);
            UserIDH = uname;
            regidh = regid;
            mcategoryh = mcategory;
            // Parses with the current culture; a null string gives 0, and non-numeric text throws
            // out of the constructor.
            lath = Convert.ToDouble(lat);
            longth = Convert.ToDouble(longt);
            showloc();
            addressh = address;
            sourtypeh = sourtype;
            // Image change
            if (uname != null && uname != "")
            {
                userprbt.Source = ImageSource.FromFile("menu.png");
            }
        }
        /// <summary>
        /// Reverse-geocodes the last known location and shows only the first placemark's postal
        /// code. With no location or no placemark, the label stays as it is. Failures become alerts
        /// because nothing can await this async void method.
        /// </summary>
        private async void showloc()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    var address = (await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude))?.FirstOrDefault();
                    if (address != null)
                    {
                        curloc.Text = "Bill to : " + address.PostalCode;
                    }
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (PermissionException pEx)
            {
                // Handle permission exception
                await DisplayAlert("Faild", pEx.Message, "OK");
            }
            catch (Exception ex)
            {
                // Unable to get location
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(UserIDH))
            {
                // Without a user the login page opens; either way the current coordinates and
                // category are passed along as strings.
                Navigation.PushAsync(new LoginPage(UserIDH,lath.ToString(),longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        /// <summary>
        /// An empty or null address means "use the device position" with a 1-mile view. Otherwise
        /// the address is geocoded with a 0.05-mile (about 80 m) view. A tappable pin there leads
        /// to AddAddress.
        /// </summary>
        public async void showmap(string address)
        {
            Location locationr;
            
            var map = new Map();
            var geoCoder = new Xamarin.Forms.Maps.Geocoder();

            // The map is added before any await, so it is already the first child by the time the
            // locate button reads Children[0].
            showmaplayout.Children.Add(map);

            try
            {
                if (address == "" || address == null)
                {
                     var position = await Geolocation.GetLastKnownLocationAsync();
                    if (position == null)
                    {
                        // With no cached fix, the map is left at its default region with no pin.
                        return;
                    }
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                          new Position(position.Latitude, position.Longitude), Distance.FromMiles(1)));
                                       
                    var position1 = new Position(position.Latitude, position.Longitude);
                    var possibleAddresses = await geoCoder.GetAddressesForPositionAsync(position1);
                    // Takes the first reverse-geocoded line; if there are none, this is null and
                    // both the label and addressh become null.
                    var address1 = possibleAddresses.FirstOrDefault();
                    addressh = address1;
                    curlocname.Text = address1;
                    lath = position.Latitude;
                    longth = position.Longitude;

                    var pin = new Pin
                    {
                        Label = "Your Location",
                        Type = Xamarin.Forms.Maps.PinType.Place,
                        Position = new Position(position.Latitude, position.Longitude)
                    };
                    map.Pins.Add(pin);
                }

                else
                {
                     var location = await Geocoding.GetLocationsAsync(address);
                    // Only the first geocoding match is used; with no match, no pin is placed and
                    // the fields keep their constructor values.
                    locationr = location?.FirstOrDefault();
                    if (locationr == null)
                    {
                        return;
                    }

                    map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                          new Position(locationr.Latitude, locationr.Longitude), Distance.FromMiles(0.05)));


                    var pin = new Pin
                    {
                        Label = "Search Location",
                        Address = address,

                        Type = Xamarin.Forms.Maps.PinType.Place,
                        Position = new Position(locationr.Latitude, locationr.Longitude)
                    };
                    curlocname.Text = address;
                    addressh = address;

                    lath = locationr.Latitude;
                    longth = locationr.Longitude;

                    // Tapping the pin hides the info window and opens AddAddress with the pin's
                    // address text and the coordinates captured from locationr.
                    pin.MarkerClicked += async (s, args) =>
                    {
                        // Stop the default pin click behavior
                        args.HideInfoWindow = true;

                        var pin1 = (Pin)s;
                        var add1 = pin1.Address;
                        await Navigation.PushAsync(new AddAddress(UserIDH, add1, locationr.Latitude.ToString(), locationr.Longitude.ToString(), regidh, mcategoryh,sourtypeh));

                    };

                    map.Pins.Add(pin);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void changeloc_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace(UserIDH, regidh, mcategoryh,sourtypeh)) ;

        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            // With an empty address label, the click does nothing.
            if (!String.IsNullOrEmpty(curlocname.Text))
            {
                try
                {
                    // Coordinates are formatted with the invariant culture, so 12.5 is sent as
                    // "12.5" even on devices that use a decimal comma.
                    var r = await client.GetStringAsync("http://api.example:42143/rest/Saveaddress?address=" + Uri.EscapeDataString(curlocname.Text) + "&lath=" + lath.ToString(CultureInfo.InvariantCulture) + "&longth=" + longth.ToString(CultureInfo.InvariantCulture) + "&UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                    var tstatus = JsonConvert.DeserializeObject<List<InsertExec>>(r);
                
                    // Every entry whose Success is "1" pushes an AddAddress page. The first other
                    // entry shows an error and stops the loop. An empty list does nothing.
                    for (int i = 0; i < tstatus.Count; i++)
                    {
                        if (tstatus[i].Success == "1")
                        {
                            await Navigation.PushAsync(new AddAddress(UserIDH, curlocname.Text, lath.ToString(), longth.ToString(), regidh, mcategoryh, sourtypeh));
                        }
                        else
                        {
                            await DisplayAlert("Notification", "Error", "Ok");
                            break;
                        }

                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }

            }
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            // Recentres the existing map on the last known location and refreshes the label and
            // coordinates, without adding a pin.
            var geoCoder = new Xamarin.Forms.Maps.Geocoder();
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    // Assumes the first child of showmaplayout is the Map added in showmap.
                    var map = (Map)showmaplayout.Children[0];
                    var position = new Position(location.Latitude, location.Longitude);
                    var possibleAddresses = await geoCoder.GetAddressesForPositionAsync(position);
                    var address1 = possibleAddresses.FirstOrDefault();
                    curlocname.Text = address1;
                    lath = location.Latitude;
                    longth = location.Longitude;
                    map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                          new Position(location.Latitude, location.Longitude), Distance.FromMiles(0.05)));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }
    }
}

/*
 * Shows a map page that resolves a location in one of three ways: from coordinates passed in, from
 * a typed address, or from the device's last known position. It pins that location and keeps the
 * chosen address, coordinates and postal code in the page's properties, which later navigation and
 * the save request read. The constructor calls showmap, an async void method that runs only up to
 * its first await before the constructor continues. So the constructor's own assignments to lath
 * and longth can later be overwritten by showmap once geocoding completes. The buttons then either
 * save the address to a REST endpoint and open MainPage, or skip saving and open Menutypes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Syrovia.Models;
using System.Linq;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MAPCL : ContentPage
    {
        /// <summary>
        /// Empty string means no signed-in user; the click handlers branch on this exact value.
        /// </summary>
        public string UserIDH { get; set; }
        /// <summary>
        /// Carried through unchanged into the SearchPlace pages.
        /// </summary>
        public string regidh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string addressh { get; set; }
        public string mcategoryh { get; set; }
        /// <summary>
        /// Postal code of the first placemark for the current coordinates, or null when none was
        /// found; it is sent with the save request.
        /// </summary>
        public string pincode { get; set; }
        public MAPCL(string address, string uname,string regid,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // showmap adds the map to showmaplayout synchronously, before its first await, so the
            // map exists as child 0 when the constructor returns.
            showmap(address, lat, longt);
            UserIDH = uname;
            lath = lat;
            longth = longt;
            // The menu icon is set only for a non-empty user id; otherwise the XAML default stays.
            if (uname != null && uname != "")
            {
                userprbt.Source = "menu.png";
            }
            regidh = regid;
            mcategoryh = mcategory;
            

        }
        /// <summary>
        /// Reverse-geocodes the last known device location and writes admin area, locality and
        /// postal code, space separated, into curloc; with no location or no placemark the label is
        /// left as is.
        /// </summary>
        async void showloc()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    var placemark = placemarks?.FirstOrDefault();


                    if (placemark != null)
                    {
                        curloc.Text = placemark.AdminArea + " " + placemark.Locality + " " + placemark.PostalCode;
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
            // Only an exact empty string opens LoginPage; any other value, null included, opens
            // ProfileInfo.
            if (UserIDH == "")
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        public async void showmap(string address, string lat, string longt)
        {

            // A new Map is built on each call and added to the layout, even if a later step
            // returns early and leaves it without a pin.
            Map map = new Map();

            var geoCoder = new Geocoder();
            showmaplayout.Children.Add(map);

            try
            {
                // Given coordinates take priority; without them a non-empty address is
                // forward-geocoded, and with neither the device's last known location is used.
                if (lat == "" || lat == null)
                {
                    if (address == "" || address == null )
                    {
                        // GetLastKnownLocationAsync returns a cached fix and may be null, in which
                        // case the map stays at its default region with no pin.
                        var position = await Geolocation.GetLastKnownLocationAsync();
                        if (position == null)
                        {
                            return;
                        }
                        // The device-location view uses a 1-mile radius, while searched or given
                        // points zoom in to 0.05 miles.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius
                           (new Position(position.Latitude, position.Longitude), Distance.FromMiles(1.0)));
                        var pin = new Pin
                        {
                            Label = "Your Location",
                            Type = PinType.Place,
                            Position = new Position(position.Latitude, position.Longitude)
                        };

                        Position position1 = new Position(position.Latitude, position.Longitude);
                        // The first reverse-geocoded address line becomes both the stored address
                        // and the label text; with no results both become null.
                        IEnumerable < string > adress = await geoCoder.GetAddressesForPositionAsync(position1);
                        string realaddress = adress.FirstOrDefault();
                        addressh = realaddress;
                    
                        curlocname.Text = realaddress;
                        lath = position.Latitude.ToString();
                        longth = position.Longitude.ToString();
                        var placemarks = await Geocoding.GetPlacemarksAsync(position.Latitude, position.Longitude);
                        var placemark = placemarks?.FirstOrDefault();


                        if (placemark != null)
                        {
                            pincode = placemark.PostalCode;
                        }
                        map.Pins.Add(pin);
                    }
                    else
                    {
                        // Only the first geocoding match is used; no match returns early, leaving
                        // the map unpinned.
                        var locations = await Geocoding.GetLocationsAsync(address);
                        var position = locations?.FirstOrDefault();
                        if (position == null)
                        {
                            return;
                        }
                        map.MoveToRegion(MapSpan.FromCenterAndRadius
                           (new Position(position.Latitude, position.Longitude), Distance.FromMiles(0.05)));
                        Position position1 = new Position(position.Latitude, position.Longitude);
                        IEnumerable<string> adress = await geoCoder.GetAddressesForPositionAsync(position1);
                        addressh = adress.FirstOrDefault();
                        curlocname.Text = adress.FirstOrDefault();
                        lath = position.Latitude.ToString();
                        longth = position.Longitude.ToString();
                        var pin = new Pin
                        {
                            Label = "Search Location",
                            Address = address,
                            Type = PinType.Place,
                            Position = new Position(position.Latitude, position.Longitude)
                        };

                    
                        // The handler reads lath and longth when the pin is tapped, not when it
                        // was made, so a later refresh by Button_Clicked_1 changes what LoginPage
                        // receives. Hiding the info window stops the callout from showing before
                        // navigation.
                        pin.MarkerClicked += async (s, args) =>
                        {
                            args.HideInfoWindow = true;
                            var pinSelected = (Pin)s;
                            var pinlabel = pinSelected.Address;

                            await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                        };
                        var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));
                        var placemark = placemarks?.FirstOrDefault();


                        if (placemark != null)
                        {
                            pincode = placemark.PostalCode;
                        }
                        map.Pins.Add(pin);
                    }
                

               
                }
                else {
                    // Caller-supplied strings are parsed with the current culture; a value such as
                    // "12.5" on a device whose decimal separator is a comma would not parse as
                    // intended, and the catch below would show the error.
                    map.MoveToRegion(MapSpan.FromCenterAndRadius
                           (new Position((Convert.ToDouble(lat)), (Convert.ToDouble(longt))), Distance.FromMiles(0.05)));
                    Position position1 = new Position((Convert.ToDouble(lat)), (Convert.ToDouble(longt)));
                    IEnumerable<string> adress = await geoCoder.GetAddressesForPositionAsync(position1);
                    // In this branch the display text and stored address are the caller's address,
                    // not the reverse-geocoded result.
                    addressh = address;
                    string realaddress = adress.FirstOrDefault();
                    curlocname.Text = address;
                    lath = lat;
                    longth = longt;
                    var pin = new Pin
                    {
                        Label = "Search Location",
                        Address = address,
                        Type = PinType.Place,
                        Position = new Position((Convert.ToDouble(lat)), (Convert.ToDouble(longt)))
                    };

                    pin.MarkerClicked += async (s, args) =>
                    {
                        args.HideInfoWindow = true;
                        var pinSelected = (Pin)s;
                        var pinlabel = pinSelected.Address;
                        await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                    };

                    var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));
                    var placemark = placemarks?.FirstOrDefault();


                    if (placemark != null)
                    {
                        pincode = placemark.PostalCode;
                    }
                    map.Pins.Add(pin);

                }
            }
            catch (Exception ex)
            {
                // Any failure in any branch, including parse and geocoder errors, ends in this
                // alert; fields set before the failure keep their new values.
                await DisplayAlert("Faild", ex.Message, "OK");
            }
            
            
        }

        /// <summary>
        /// Both the search bar and the change-location button open SearchPlace with empty search
        /// text and the page's current state.
        /// </summary>
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH,regidh,lath,longth,mcategoryh));
        }

        private async void changeloc_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, regidh, lath, longth,mcategoryh));
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // A fresh handler and client are created on each click.
            HttpClientHandler handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            // Saving is attempted only when there is address text and a user id that is not the
            // empty string; in every other case the user is sent to Menutypes without saving.
            if (!string.IsNullOrEmpty(curlocname.Text))
            {
                if (UserIDH != "")
                {
                    try
                    {
                        string address = curlocname.Text;
                        // Coordinates are re-parsed and formatted with the invariant culture, so
                        // the query always uses a dot separator: "12,5" read in a comma culture
                        // becomes 12.5 and is sent as "12.5". The address and user id are
                        // URL-escaped, while pincode is appended as is. A null UserIDH is sent as
                        // an empty string.
                        string responseInJson = await client.GetStringAsync("http://api.example:42143/rest/Saveaddress?address=" + Uri.EscapeDataString(address) + "&lath=" + Convert.ToDouble(lath).ToString(CultureInfo.InvariantCulture) + "&longth=" + Convert.ToDouble(longth).ToString(CultureInfo.InvariantCulture) + "&pincode=" + pincode + "&UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<InsertExec> tstatus = JsonConvert.DeserializeObject<List<InsertExec>>(responseInJson);
                        // The response is a JSON list; each entry whose Success is "1" stores the
                        // pincode globally and pushes MainPage. The first entry with any other
                        // value shows an error and stops the loop. An empty list does nothing.
                        for (int i = 0; i < tstatus.Count; i++)
                        {
                            if (tstatus[i].Success == "1")
                            {
                                userpincode.pincode = pincode;
                                await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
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
                else
                {
                    await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                }

            }
            else
            {
                await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        /// <summary>
        /// Re-centres the existing map on the device's last known location and refreshes the label,
        /// coordinates and postal code. No pin is added or moved.
        /// </summary>
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
           
            var geoCoder = new Geocoder();
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    // Relies on showmap having added the map as the first child of showmaplayout;
                    // a different child there would make this cast throw, which the catch reports.
                    Map map = (Map)showmaplayout.Children[0];
                    if (location != null)
                    {
                        Position position1 = new Position(location.Latitude, location.Longitude);
                        IEnumerable<string> adress = await geoCoder.GetAddressesForPositionAsync(position1);
                        curlocname.Text = adress.FirstOrDefault();
                        lath = location.Latitude.ToString();
                        longth = location.Longitude.ToString();
                        // The null-conditional chain leaves pincode null when there are no
                        // placemarks or the first one has no postal code.
                        pincode = (await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude))?.FirstOrDefault()?.PostalCode;
                        // The map is moved only after every field update has succeeded, so a
                        // geocoding exception leaves the map where it was.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius
                        (new Position(location.Latitude, location.Longitude), Distance.FromMiles(0.05)));
                    }

                
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

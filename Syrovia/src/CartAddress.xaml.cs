/*
 * Shows the user's saved delivery addresses from a REST endpoint and passes the chosen address,
 * with its coordinates, on to the Cart page. The constructor keeps the user id, region id,
 * coordinates and category in properties, and every page this one opens receives them. getadd
 * fills the address list, and each row's Label text is later read back by matching StyleId
 * prefixes ("adddet", "useraddress", "latlong"), so those prefixes must match the item template.
 * Adding an address reverse-geocodes the device's last known location into a text hint for
 * LocateMe.
 */
using Syrovia.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartAddress : ContentPage
    {
        public string UserIDH { get; set; }
        public string regidH { get; set; }
        public string lath { get; set; }

        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public CartAddress(string uname, string regid, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            UserIDH = uname;
            regidH = regid;
            lath = lat;
            longth = longt;
           mcategoryh = mcategory;
            // getadd is async void, so the constructor does not wait for it: the list fills in
            // later, and its failures show up only as the alert inside getadd.
            getadd(uname);
        }
        public async void getadd(string uname)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                // A null uname is sent as an empty string so that escaping does not fail.
                var disp = await client.GetStringAsync("http://api.example:42143/items/getuseradd?uname=" + Uri.EscapeDataString(uname ?? ""));
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Getuseradd>>(disp);
                // Each deserialized Getuseradd becomes one row, and the row's labels supply the
                // text that the selection handlers parse.
                addrview.ItemsSource = res;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void addaddress_Clicked(object sender, EventArgs e)
        {
            // With no cached fix the location is null, curloc stays empty, and LocateMe still
            // opens with "".
            var location = await Geolocation.GetLastKnownLocationAsync();
            string curloc = "";
            if (location != null)
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                var placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    // The placemark parts are joined with single spaces, so a missing part leaves
                    // an empty gap between words.
                    curloc = placemark.FeatureName + " " + placemark.SubLocality + " " + placemark.SubAdminArea + " " + placemark.AdminArea + " " + placemark.Locality + " " + placemark.PostalCode;
                }
            }
            await Navigation.PushAsync(new LocateMe(curloc, UserIDH, regidH, lath, longth, mcategoryh, "Cart"));
        }

        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty user id counts as signed out and leads to LoginPage; any other value
            // opens the profile.
            if (UserIDH == "" || UserIDH == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
            }
        }

        private void select_Clicked(object sender, EventArgs e)
        {

            var image = sender as ImageButton;

            // The button must sit directly in the row's Grid, next to the StackLayout whose
            // StyleId starts with "adddet".
            var grid = image.Parent as Grid;

            string address = "";
            string latlong = "";

            foreach (var child in grid.Children)
            {

                if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("adddet"))
                {

                    foreach (var c in ((StackLayout)child).Children)
                    {
                        if (c is Label)
                        {
                            var text = ((Label)c).Text;
                            var styleid = ((Label)c).StyleId;

                            // If several labels match a prefix, the last one read wins.
                            if (styleid.StartsWith("useraddress"))
                            {
                                address = text;

                            }
                            if (styleid.StartsWith("latlong"))
                            {
                                latlong = text;

                            }
                        }
                    }

                }

            }


             // latlong must hold "lat,long" with invariant-culture decimals; for example,
             // "12.5,77.25" is split, parsed, and passed on as 12.5 and 77.25 formatted in the
             // current culture.
             Navigation.PushAsync(new Cart(UserIDH, regidH,address,Convert.ToDouble(latlong.Split(',')[0], CultureInfo.InvariantCulture).ToString(),Convert.ToDouble(latlong.Split(',')[1], CultureInfo.InvariantCulture).ToString(),mcategoryh));

        }

        /// <summary>
        /// Tapping a row first saves that address on the server and opens Cart only after the save
        /// succeeds.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            var layout = sender as StackLayout;
            string useraddress = "";
            string latlongh = "";
            foreach (var child in layout.Children)
            {
                if (child is Label)
                {
                    var text = ((Label)child).Text;
                    var styleid = ((Label)child).StyleId;

                    if (styleid.StartsWith("useraddress"))
                    {
                        useraddress = text;
                    }
                    if (styleid.StartsWith("latlong"))
                    {
                        latlongh = text;
                    }
                }

            }
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                // The latitude and longitude halves go into the query string exactly as they
                // appear in the label text, without escaping.
                var display = await client.GetStringAsync("http://api.example:42143/rest/Saveaddress?address=" + Uri.EscapeDataString(useraddress ?? "") + "&lath=" + latlongh.Split(',')[0] + "&longth=" + latlongh.Split(',')[1] + "&UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<List<InsertExec>>(display);
                // Only the first result's Success is checked; an empty result list throws here and
                // ends in the catch alert.
                if (res[0].Success == "1")
                {

                    await Navigation.PushAsync(new Cart(UserIDH, regidH, useraddress, Convert.ToDouble(latlongh.Split(',')[0], CultureInfo.InvariantCulture).ToString(), Convert.ToDouble(latlongh.Split(',')[1], CultureInfo.InvariantCulture).ToString(),mcategoryh));


                }
                else
                {
                    await DisplayAlert("Notification", "Error", "Ok");

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // This opens ProfileInfo without the signed-in check that UserImageButton_Clicked
            // makes.
            Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth,mcategoryh));
        }
    }
}

/*
 * Collects a delivery address for a user, sends it to a remote shop API, and then opens either an
 * address list or the cart. The constructor stores the incoming user, coordinates and routing
 * values in properties. It then starts popaddr and getuserdet, which are async void and are not
 * awaited, so the geocoded postcode and the user's name and phone arrive after the page is built.
 * Four type buttons set addtypeH, which Save_Clicked sends along with the entry fields. sourtypeh
 * decides which page Save_Clicked pushes next.
 */
using Syrovia.Models;
using Newtonsoft.Json;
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
    public partial class AddAddress : ContentPage
    {
        /// <summary>
        /// These properties keep the constructor arguments so later event handlers can read them;
        /// the coordinates stay as strings and are parsed only where they are used.
        /// </summary>
        public string UserIDH { get; set; }
        public string AddressH { get; set; }
        public string LocationH { get; set; }
        public string CityH { get; set; }
        public string PincodeH { get; set; }
        public string latH { get; set; }
        public string longtH { get; set; }
        public string addtypeH { get; set; }
        public string regidH { get; set; }
        public string mcategoryh { get; set; }
        public string sourtypeh { get; set; }
        public AddAddress(string uname, string address, string lat, string longt, string regid, string mcategory,string sourtype)
        {
            InitializeComponent();
            UserIDH = uname;
            AddressH = address;
            mcategoryh = mcategory;
            latH = lat;
            longtH = longt;
            regidH = regid;
            sourtypeh = sourtype;            
            popaddr();
            getuserdet(UserIDH);
        }
        public async void popaddr()
        {
            try
            {
                // Geocoding runs only when both coordinates and a non-empty address are present;
                // otherwise the fields keep whatever the XAML set.
                if (latH != null && longtH != null && AddressH != "" && AddressH!=null)
                {
                    locdet.Text = AddressH;
                    var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(latH),Convert.ToDouble(longtH));

                    // The null-conditional covers a null result. Only the first placemark's postal
                    // code is used, and when there is no placemark the pincode entry is left
                    // untouched.
                    Placemark placemark = placemarks?.FirstOrDefault();

                    if (placemark != null)
                    {
                        this.pincode.Text = placemark.PostalCode;

                    }

                }
            }
            catch (Exception ex)
            {
                // Because nothing awaits this method, any geocoding error is shown as an alert
                // instead of escaping the handler.
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Percent-encodes a query value, turning null into an empty string so an unset field is
        /// sent as an empty parameter; for example, "A &amp; B" becomes "A%20%26%20B".
        /// </summary>
        private static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        // The coordinates come from LocateMe in the phone's culture; the server reads them invariant.
        private static string Invariant(string value)
        {
            // Parses with the device culture and writes with the invariant culture; in a
            // comma-decimal culture, "12,5" parses to 12.5 and is sent as "12.5".
            return Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each type button sets addtypeH, turns itself orange and resets the other three to the
        /// shared inactive colour. Until one is pressed, addtypeH is null and is sent as empty.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            addtypeH = "Home";
            home.BackgroundColor = Color.Orange;            
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.FromHex("#eaeaea");
            this.othcpval.IsVisible = false;
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            addtypeH = "Work";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.Orange;
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.FromHex("#eaeaea");
            this.othcpval.IsVisible = false;
        }

        private void Button_Clicked_2(object sender, EventArgs e)
        {
            // The C# escape leaves a single backslash in the value, which Escape sends as %5C.
            addtypeH = "Freinds \\ Family";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.Orange;
            others.BackgroundColor = Color.FromHex("#eaeaea");
            this.othcpval.IsVisible = false;
        }

        /// <summary>
        /// Only the Others choice shows othcpval, which holds the custom name entry; the other
        /// three buttons hide it again.
        /// </summary>
        private void Button_Clicked_3(object sender, EventArgs e)
        {
            addtypeH = "Others";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.Orange;
            this.othcpval.IsVisible = true;
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {          
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());                 
                // The latlong parameter joins the two invariant-formatted numbers with a comma and
                // does not pass them through Escape.
                var useraddupd = await client.GetStringAsync("http://shop-api.example:42143/items/useraddupd?uname=" + Escape(UserIDH) + "&flatno=" + Escape(doorno.Text) + "&useradd=" + Escape(street.Text) + "&locality=" + Escape(locality.Text) + "&city=" + Escape(city.Text) + "&pincode=" + Escape(pincode.Text) + "&latlong=" + Invariant(latH) + "," + Invariant(longtH) + "&addtype=" + Escape(addtypeH) + "&othval=" + Escape(othname.Text));
                var useraddres = JsonConvert.DeserializeObject<List<InsertExec>>(useraddupd);
                // The server replies with a list whose first InsertExec carries Success; any value
                // other than "1" shows an error and stops here without navigating.
                if (useraddres[0].Success != "1")
                {
                    await DisplayAlert("Notification", "Error", "Ok");
                    return;
                }

                // Callers that came from "My Address" return to the address list; any other source
                // continues to the cart with this address.
                if (sourtypeh == "My Address")
                {
                    await Navigation.PushAsync(new Address(UserIDH, regidH,latH, longtH, mcategoryh));
                }
                else
                {
                    // Joins the five fields with single spaces, so an empty field leaves a doubled
                    // space; for example, "12", "", "Anna Nagar", "Chennai", "600040" gives "12
                    // Anna Nagar Chennai 600040".
                    string useradd = doorno.Text + " " + street.Text + " " + locality.Text + " " + city.Text + " " + pincode.Text;
                    // This second call stores the joined text with the invariant coordinates
                    // before the cart page is pushed with the same values.
                    var saved = await client.GetStringAsync("http://shop-api.example:42143/rest/Saveaddress?address=" + Escape(useradd) + "&lath=" + Invariant(latH) + "&longth=" + Invariant(longtH) + "&UserIDH=" + Escape(UserIDH));
                    var res = JsonConvert.DeserializeObject<List<InsertExec>>(saved);
                    await Navigation.PushAsync(new Cart(UserIDH, regidH,useradd, latH, longtH, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        public async void getuserdet(string uname)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var userdets = await client.GetStringAsync("http://shop-api.example:42143/items/getuserdet?uname=" + Escape(uname));
                var userdet = JsonConvert.DeserializeObject<List<Getuserdet>>(userdets);
                // An empty reply leaves the name and phone fields blank and shows no alert.
                if (userdet.Count == 0) return;

                pname.Text = userdet[0].username;
                // userphone is converted with ToString before display.
                phoneno.Text = userdet[0].userphone.ToString();            
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Entries grow to 55 on focus. On unfocus they shrink back to 20 only when empty, so a
        /// filled entry keeps the taller size.
        /// </summary>
        private void doorno_Focused(object sender, FocusEventArgs e)
        {
            doorno.HeightRequest = 55;
        }

        private void doorno_Unfocused(object sender, FocusEventArgs e)
        {
            if(doorno.Text ==null || doorno.Text == "")
            {
                doorno.HeightRequest = 20;
            }
        }

        private void street_Focused(object sender, FocusEventArgs e)
        {
            street.HeightRequest = 55;
        }

        private void street_Unfocused(object sender, FocusEventArgs e)
        {
            if(street.Text == null || street.Text == "")
            {
                street.HeightRequest = 20;
            }
        }

        private void locality_Focused(object sender, FocusEventArgs e)
        {
            locality.HeightRequest = 55;
        }

        private void locality_Unfocused(object sender, FocusEventArgs e)
        {
            if(locality.Text == null || locality.Text == "")
            {
                locality.HeightRequest = 20;
            }
        }

        private void othname_Focused(object sender, FocusEventArgs e)
        {
            othname.HeightRequest = 55;
        }

        private void othname_Unfocused(object sender, FocusEventArgs e)
        {
            if (othname.Text == null || othname.Text == "")
            {
                othname.HeightRequest = 20;
            }
        }

        /// <summary>
        /// Tapping an entry's surrounding area expands it the same way focusing does, without
        /// moving focus to it.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            othname.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            doorno.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            street.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            locality.HeightRequest = 55;
        }
    }
}

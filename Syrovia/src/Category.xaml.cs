/*
 * Shows the subcategories of one category, fetched as JSON from an HTTP endpoint, and labels the
 * page with the postal code of the device's last known location. It then navigates to login or
 * profile, subcategory or item pages, passing on the user id, coordinates, filter type and main
 * category it was built with. The constructor starts two async void loads, getcat and showloc,
 * without awaiting them. Each of them reports its own failures in an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Category : ContentPage
    {
        public string UserIDH { get; set; }
        public string filttypeh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public Category(string categoryh, string uname, string filttype, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            // getcat uses only its argument, so it can start before the properties below are
            // assigned; it runs until its first await and then returns.
            getcat(categoryh);
            UserIDH = uname;
            filttypeh = filttype;
            lath = lat;
            longth = longt;
            showloc();
            // A non-empty user name swaps the profile button image for the menu icon.
            if (uname != null && uname != "")
            {
                userprbt.Source = "menu.png";
            }
            mcategoryh = mcategory;

        }

        private async void showloc()
        {
            try
            {
                // This returns a cached fix, not a new reading, and can be null; the label then
                // keeps its XAML text.
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {

                        curloc.Text = "Bill to : " + placemark.PostalCode;
                    }
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (PermissionException pEx)
            {
                await DisplayAlert("Faild", pEx.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty user id leads to LoginPage, and any other value leads to
            // ProfileInfo.
            if (UserIDH == "" || UserIDH == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        public async void getcat(string categoryh)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            // The category is URL-escaped, and a null category is sent as an empty query value.
            string apiUrl = "http://api.example:42143/items/getsubcategory?category="+Uri.EscapeDataString(categoryh ?? "");

            try
            {
                string responseBody = await client.GetStringAsync(apiUrl);
                // The body must be a JSON array matching Getcatlist; network and parse errors both
                // land in the catch below.
                var details = JsonConvert.DeserializeObject<List<Getcatlist>>(responseBody);
                CategoryView.ItemsSource = details;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        private void subimg_Clicked(Object sender, EventArgs e)
        {
            if (sender is ImageButton imageButton)
            {
                // Getting access to the unique identifier.
                string cat = imageButton.AutomationId;
                // The button's AutomationId carries the subcategory identifier that CatRest
                // receives.
                Navigation.PushAsync(new CatRest(UserIDH, cat, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        private void Cat_SelectionChanged(System.Object sender, Xamarin.Forms.SelectionChangedEventArgs e)
        {
            // This is the uname of the first selected item, or null when nothing is selected.
            string currentSelection1 = (e.CurrentSelection.FirstOrDefault() as Getcategory)?.uname;

            Navigation.PushAsync(new ItemsNew(currentSelection1, "0", UserIDH, filttypeh, lath, longth, mcategoryh));
        }
    }
}

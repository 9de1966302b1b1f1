/*
 * A Xamarin.Forms page that lists a user's saved addresses from a web endpoint and lets them add
 * one from the device location, pick one for the cart, save, edit or delete one. The constructor
 * stores five values, which are passed unchanged to every page opened from here, and starts
 * loading the list. The selection handlers do not use a bound model. They read the row's Label
 * text back by StyleId prefix and expect the "latlong" label to hold "latitude,longitude".
 * Deleting an address reloads the list by calling getadd again.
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
    public partial class Address : ContentPage
    {
        /// <summary>
        /// These five properties hold the constructor arguments and are forwarded to ProfileInfo,
        /// LocateMe, Cart, EditAddress or LoginPage.
        /// </summary>
        public string UserIDH { get; set; }
        public string regidH { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public Address(string uname, string regid,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            this.UserIDH = uname;
            this.regidH = regid;
            this.lath = lat;
            this.longth = longt;
            this.mcategoryh = mcategory;
            // getadd is async void, so the constructor returns before the list arrives; addrview
            // fills when the request completes, and any failure shows as an alert.
            getadd(uname);
            
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so instead of popping this page a new
        /// ProfileInfo page is pushed on top of it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            
            Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
            return true;
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
        }

        public async void getadd(string uname)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                // A null user name is sent as an empty string after escaping.
                String json = await client.GetStringAsync($"http://api.example:42143/items/getuseradd?uname={Uri.EscapeDataString(uname ?? "")}");
                List<Getuseradd> addresses = JsonConvert.DeserializeObject<List<Getuseradd>>(json);
                // The row template bound to these items produces the StyleId-tagged labels that
                // select_Clicked and TapGestureRecognizer_Tapped read back.
                addrview.ItemsSource = addresses;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void addaddress_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The last known location can be null; curloc then stays empty and LocateMe opens
                // with an empty address.
                Location loc = await Geolocation.GetLastKnownLocationAsync();
                string curloc = "";
                if (loc != null)
                {
                    var placemarks = await Geocoding.GetPlacemarksAsync(loc.Latitude, loc.Longitude);
                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {
                        // Six placemark fields are joined with single spaces, so any empty field
                        // leaves a double space in the text.
                        curloc = $"{placemark.FeatureName} {placemark.SubLocality} {placemark.SubAdminArea} {placemark.AdminArea} {placemark.Locality} {placemark.PostalCode}";
                    }
                }
                await Navigation.PushAsync(new LocateMe(curloc,UserIDH, regidH,lath,longth,mcategoryh, "My Address"));
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

            
        }

        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty user ID takes the login route; any other value opens the profile.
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
            ImageButton button = sender as ImageButton;
            string useraddresshh = "";
            string latlonghh = "";
            // Scans the button's parent Grid for StackLayouts whose StyleId starts with "adddet",
            // then scans their Label children. If several labels match a prefix, the last one
            // wins.
            var grid = (button.Parent as Grid);
            foreach (var item in grid.Children)
            {
                if (item is StackLayout)
                {
                    if (((StackLayout)item).StyleId.StartsWith("adddet"))
                    {
                        foreach (var j in ((StackLayout)item).Children)
                        {
                            if (j is Label)
                            {
                                var text = ((Label)j).Text;
                                var styleId = ((Label)j).StyleId;
                                if (styleId.StartsWith("useraddress"))
                                {
                                    useraddresshh = text;
                                }
                                else if (styleId.StartsWith("latlong"))
                                {
                                    latlonghh = text;
                                }
                            }
                        }
                    }
                }
            }
            // For "12.5,77.25" the two halves parse as 12.5 and 77.25 with the invariant culture.
            // ToString() then formats them in the current culture, so a culture with a comma
            // decimal separator gives "12,5".
            Navigation.PushAsync(new Cart(UserIDH, regidH, useraddresshh, Convert.ToDouble(latlonghh.Split(',')[0], CultureInfo.InvariantCulture).ToString(), Convert.ToDouble(latlonghh.Split(',')[1], CultureInfo.InvariantCulture).ToString(), mcategoryh));
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The gesture's sender is the StackLayout itself, and only its direct Label children
            // are checked.
            var layout = sender as StackLayout;
            string useraddress = "";
            string latlongh = "";
            foreach (var item in layout.Children)
            {
                if (item is Label)
                {
                    var text = ((Label)item).Text;
                    var styleId = ((Label)item).StyleId;
                    if(styleId.StartsWith("useraddress"))
                    {
                        useraddress = text;
                    }
                    else if (styleId.StartsWith("latlong"))
                    {
                        latlongh = text;
                    }
                }
            }

            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                // The latitude and longitude pieces go into the query as split, without escaping,
                // while the address and user ID are escaped.
                String str = await client.GetStringAsync($"http://api.example:42143/rest/Saveaddress?address={Uri.EscapeDataString(useraddress ?? "")}&lath={latlongh.Split(',')[0]}&longth={latlongh.Split(',')[1]}&UserIDH={Uri.EscapeDataString(UserIDH ?? "")}");
                List<InsertExec> InsertItems = JsonConvert.DeserializeObject<List<InsertExec>>(str);
                // Only the first returned row's Success field is checked; "1" opens Cart with the
                // address just saved, and any other value shows an error alert.
                if (InsertItems[0].Success == "1")
                {
                    await Navigation.PushAsync(new Cart(UserIDH, regidH, useraddress, Convert.ToDouble(latlongh.Split(',')[0], CultureInfo.InvariantCulture).ToString(), Convert.ToDouble(latlongh.Split(',')[1], CultureInfo.InvariantCulture).ToString(), mcategoryh));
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
            // Opens the profile with the same forwarded values as the back button.
            Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
        }

        private void edit_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // The address's id is carried in the button's AutomationId and handed to
                // EditAddress.
                string id = button.AutomationId;
                Navigation.PushAsync(new EditAddress(UserIDH, lath, longth, mcategoryh, id));
            }
            
        }

        private async void delete_Clicked(object sender, EventArgs e)
        {
            var button = sender as Button;
            HttpClient client = new HttpClient(new HttpClientHandler());
            if (button != null)
            {
                string id = button.AutomationId;
                // Nothing is sent unless the user confirms with "Yes".
                bool answer = await DisplayAlert("Alert!", "Are you sure you want to remove this address ?", "Yes", "No");
                if (answer)
                {
                    try
                    {
                        String str = await client.GetStringAsync($"http://api.example:42143/items/deluseradd?id={id}&uname={Uri.EscapeDataString(UserIDH ?? "")}");
                        // The response is deserialized but its Success value is not checked before
                        // the reload.
                        List<InsertExec> InsertItems = JsonConvert.DeserializeObject<List<InsertExec>>(str);
                        // The list is reloaded without awaiting; getadd reports its own failures
                        // through its alert.
                        getadd(UserIDH);
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }
            }
        }
    }
}

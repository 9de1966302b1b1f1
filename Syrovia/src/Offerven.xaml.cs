/*
 * Shows a list of places for one category near a given latitude and longitude, and sends the user
 * on from that list. The constructor parses the coordinates into lath and longth, starts a
 * reverse-geocode that fills the delivery labels, and loads the list from the items service into
 * the restlist layout. Both calls are async void, so they finish after the constructor returns.
 * Taps on a list entry or on its image read hidden labels in the tapped template to get a
 * registration id and a status, record the choice with the service, and open ItemsNew. The other
 * handlers push pages and pass on the user name, coordinates and category.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Offerven : ContentPage
    {
        /// <summary>
        /// Search type sent with recent-search updates and passed to ItemsNew. getrest sets it to
        /// "Rest" before its first await, so it already holds that value when the constructor
        /// returns.
        /// </summary>
        public string filtypeh { get; set; }
        /// <summary>
        /// Name given to the constructor. An empty or null value is treated as no signed-in user.
        /// </summary>
        public string UserIDH { get; set; }
        public string UserIDHN { get; set; }
        public double lath { get; set; }
        public double longth { get; set; }
        public string cartex { get; set; }
        public string mcategoryh { get; set; }
        public Offerven(string uname, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            lath = Convert.ToDouble(lat);
            longth = Convert.ToDouble(longt);
            mcategoryh = mcategory;
            // showloc is not awaited and returns at its first await, so getrest below starts while
            // geocoding is still pending.
            showloc();
            // Invariant formatting keeps a dot as the decimal separator in the query, e.g. 12.5
            // rather than 12,5.
            getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
            UserID.Text = uname;
            UserIDH = uname;

            // A non-empty user name swaps the profile button to menu.png at 50 by 50.
            if (uname != null && uname != "")
            {
                userprbt.Source = "menu.png";
                userprbt.WidthRequest = 50;
                userprbt.HeightRequest = 50;
            }
        }

        /// <summary>
        /// Reverse-geocodes the page coordinates and shows the first placemark's postal code and
        /// sub-admin area. On success it loads the list a second time. Any exception, including an
        /// unsupported feature or a denied permission, shows an alert and leaves the labels as they
        /// were.
        /// </summary>
        private async void showloc()
        {
            try
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(lath, longth);

                // A null result or an empty sequence both give a null placemark, which skips the
                // update.
                var placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    curloc.Text = "Delivered to :" + placemark.PostalCode;
                    loct.Text = placemark.SubAdminArea;
                    getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));

                }
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
            {
                // Feature not supported on device
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (Xamarin.Essentials.PermissionException pEx)
            {
                // Permissions not granted
                await DisplayAlert("Faild", pEx.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Fetches the place list for the coordinates and the page category, deserializes it and
        /// binds it to restlist, replacing any earlier items source.
        /// </summary>
        private async void getrest(string lat, string tlong)
        {
            filtypeh = "Rest";
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var searchresult = await client.GetStringAsync("http://api.example:42143/items/getrestlistoff" + "?lat=" + lat + "&tlong=" + tlong + "&mcategory=" + mcategoryh);
                // A network error and a JSON parse error both end in the same alert, and the list
                // keeps its previous contents.
                List<Getrestlistuser> result = JsonConvert.DeserializeObject<List<Getrestlistuser>>(searchresult);
                BindableLayout.SetItemsSource(restlist, result);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }
        /// <summary>
        /// Uses the UserID label text rather than UserIDH. The push is not awaited.
        /// </summary>
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new SearchList(UserID.Text, lath.ToString(), longth.ToString(), mcategoryh));
        }

        /// <summary>
        /// Opens SearchPlace with empty first and third arguments.
        /// </summary>
        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));

        }

        /// <summary>
        /// Handles a tap on a list entry, where the sender is the entry's StackLayout and its
        /// AutomationId is the recent-search text. A Label child whose StyleId starts with "regid"
        /// gives the registration id, and one starting with "reststa" gives the status. If several
        /// labels match, the last one wins.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_2(object sender, System.EventArgs e)
        {
            var stackLayout = sender as StackLayout;
            string restsh = "";
            string cookid = CrossDeviceInfo.Current.Id;
            if (stackLayout != null)
            {
                var id = stackLayout.StyleId;
                var recents = stackLayout.AutomationId;
                var secstack = stackLayout.Parent;
                string regidh = "";
                foreach (View c in stackLayout.Children)
                {

                    if (c is Label)
                    {
                        var label = (Label)c;
                        var text = label.Text;
                        var nam = label.StyleId;
                        if (nam.StartsWith("regid"))
                        {
                            regidh = text;
                        }

                        if (nam.StartsWith("reststa"))
                        {
                            restsh = text;
                        }

                    }

                }
                HttpClient client = new HttpClient(new HttpClientHandler());
                // A status containing "Closed" ends the tap with no message. An entry without a
                // status label leaves restsh empty, so it goes ahead.
                if (restsh.Contains("Closed") == false)
                {
                    try
                    {
                        // cookid is the device Id from CrossDeviceInfo. recents and the user name
                        // are escaped, while regidh and filtypeh are inserted as they are.
                        var searchresult = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd" + "?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(recents ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<Valresult> result = JsonConvert.DeserializeObject<List<Valresult>>(searchresult);
                        // Navigation happens only after the update call and its parse both
                        // succeed. Otherwise the catch shows an alert and the page stays.
                        await Navigation.PushAsync(new ItemsNew(recents, regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
            }

        }

        /// <summary>
        /// Opens Menutypes with the current category.
        /// </summary>
        private async void Homebutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));

        }

        /// <summary>
        /// The Food, Meat and General Store buttons each open MainPage with a fixed category in
        /// place of mcategoryh.
        /// </summary>
        private async void Foodbutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Food"));

        }

        private async void Meatbutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Meat"));

        }

        private async void Store_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "General Store"));

        }

        /// <summary>
        /// Same target and arguments as ImageButton_Clicked_1.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_3(object sender, System.EventArgs e)
        {

            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(),mcategoryh));

        }

        /// <summary>
        /// An empty or null UserID label opens LoginPage. Any other value opens ProfileInfo for
        /// that name.
        /// </summary>
        void ImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (UserID.Text == "" || UserID.Text == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));

            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserID.Text, lath.ToString(), longth.ToString(), mcategoryh));

            }
        }

        /// <summary>
        /// Does the same as TapGestureRecognizer_Tapped_2 for a tap on an entry's image. The tapped
        /// StackLayout must sit in an AbsoluteLayout inside a Frame inside a StackLayout. The code
        /// climbs those three parents and scans the labels of every StackLayout child of the
        /// outermost one. With any other nesting, an as cast gives null and the next member access
        /// throws.
        /// </summary>
        private async void subimg_Clicked(object sender, EventArgs e)
        {

            var imgbut = sender as StackLayout;
            string restsh = "";
            string cookid = CrossDeviceInfo.Current.Id;
            if (imgbut != null)
            {

                var imgname = imgbut.StyleId;
                var imgid = imgbut.AutomationId;
                var absparent = imgbut.Parent as AbsoluteLayout;
                var framepar = absparent.Parent as Frame;
                var prtstack = framepar.Parent as StackLayout;
                string regidh = "";
                foreach (var child in prtstack.Children)
                {
                    if (child is StackLayout)
                    {
                        var imgstack = child as StackLayout;
                        foreach (var childins in imgstack.Children)
                        {
                            if (childins is Label)
                            {
                                var label = (Label)childins;
                                var text = label.Text;
                                var nam = label.StyleId;
                                if (nam.StartsWith("regid"))
                                {
                                    regidh = text;
                                }

                                if (nam.StartsWith("reststa"))
                                {
                                    restsh = text;
                                }
                            }
                        }
                    }
                }

                HttpClient client = new HttpClient(new HttpClientHandler());
                if (restsh.Contains("Closed") == false)
                {
                    try
                    {
                        // imgid, the image's AutomationId, is sent as the recent-search text.
                        var searchresult = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd" + "?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(imgid ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<Valresult> result = JsonConvert.DeserializeObject<List<Valresult>>(searchresult);
                        // Passes the UserID label text where the list-entry handler passes
                        // UserIDH.
                        await Navigation.PushAsync(new ItemsNew(imgid, regidh, UserID.Text, filtypeh, lath.ToString(), longth.ToString(),mcategoryh));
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

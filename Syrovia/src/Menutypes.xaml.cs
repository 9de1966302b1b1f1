/*
 * A Xamarin.Forms landing page that carries the user id and the latitude and longitude strings
 * into each page it opens. The constructor starts two async loads without awaiting them: one
 * downloads an offer list into the carousel LV, the other reverse-geocodes the coordinates into
 * the location labels. While the page is shown, a two-second timer steps LV's position and wraps
 * back to the first slot. Buttons and taps push other pages, passing either the stored main
 * category or a fixed one such as "Food", "Meat" or "General Store".
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menutypes : ContentPage
    {
        public string UserIDH { get; set; }
      
        public string lath { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Read only by the cart tap, which opens Cart when this equals "Y".
        /// </summary>
        public string cartex { get; set; }
        public string regidh { get; set; }
        public string mcategoryh { get; set; }

        System.Timers.Timer timer;

        public Menutypes(string uname, string lat, string longt, string mcategory)
        {
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Both calls are async void, so the constructor returns before the offers or the
            // location arrive. Each shows its own failure in an alert.
            getcat();
            showloc();
            // A non-empty user id swaps the profile button image for the menu icon at 50 by 50.
            if (uname != "")
            {
                userprbt.Source = "menu.png";
                userprbt.WidthRequest = 50;
                userprbt.HeightRequest = 50;
            }

        }
        private async void showloc()
        {
            try
            {
                // The coordinate strings are parsed with the current culture. A string that does
                // not parse throws, which the general catch below reports.
                var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));

                // When the geocoder returns no placemarks, the labels keep their XAML text.
                var placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    curloc.Text = "Delivered to :" + placemark.PostalCode;

                    loct.Text = placemark.SubAdminArea;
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


        protected override bool OnBackButtonPressed()
        {

            // Returning true stops the default back navigation, so the back button closes the app
            // window instead of popping a page.
            Process.GetCurrentProcess().CloseMainWindow();
            return true;
        }
        public async void getcat()
        {
            try
            {
                var httpClient = new HttpClient(new HttpClientHandler());

                var response = await httpClient.GetStringAsync("http://api.example:42143/items/getofferdisall");

                // The response is read as a JSON array of Getofferdis and bound directly as the
                // carousel's items.
                var result = JsonConvert.DeserializeObject<List<Getofferdis>>(response);

                LV.ItemsSource = result;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }


        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if(cartex=="Y")
            {
                Navigation.PushAsync(new Cart(UserIDH, regidh,"",lath.ToString(),longth.ToString(), mcategoryh));
            }
           

        }
        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH,"", lath.ToString(),
                longth.ToString(),mcategoryh));
        }
        private void ImageButton_Clicked(object sender, EventArgs e)
        {

            // A null or empty user id sends the user to login first. Otherwise the profile page
            // opens.
            if (UserIDH == "" || UserIDH == null)
            {

                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(),
                longth.ToString(), mcategoryh));
            }
            else
            {

                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        private void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SearchAll(UserIDH,lath.ToString(),longth.ToString(), mcategoryh));
        }

        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = e.CurrentSelection.FirstOrDefault() as Getofferdis;
            // The selected offer's regid is passed to ItemsNew with the fixed type "Rest".
            var regid = item?.regid.ToString();
            Navigation.PushAsync(new ItemsNew("",regid, UserIDH,"Rest",lath.ToString(),longth.ToString(), mcategoryh));
        }

        private void Foodbutton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(),"Food"));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MainPage(UserIDH,lath.ToString(),longth.ToString(),"Food"));
        }

        protected override void OnAppearing()
        {

            // A new timer is created each time the page appears, with an interval of 2000 ms. It
            // keeps firing until OnDisappearing disposes it.
            timer = new System.Timers.Timer(TimeSpan.FromSeconds(2).TotalMilliseconds);
            timer.AutoReset = true;
            timer.Enabled = true;
            timer.Elapsed += Timer_Elapsed;

            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {

            // Disposing stops the timer, so the carousel does not keep moving while another page
            // covers this one.
            timer?.Dispose();

            base.OnDisappearing();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs off the UI thread, so the position change is marshalled to the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The position cycles 0, 1, 2, 0 and so on. For example, from 2 the next tick sets
                // 0, and from 1 it sets 2.
                if (LV.Position == 2)
                {
                    LV.Position = 0;
                }
                else
                {
                    LV.Position = LV.Position + 1;
                }
                // Code here would run on the UI thread

            });
        }

        private async void Homebutton_Clicked(object sender, EventArgs e)
        {
            // This pushes a fresh copy of this page on top of the stack, so it reloads offers and
            // location with the same state.
            await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void Meatbutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Meat"));
        }

        private async void Store_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "General Store"));
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {

        }
        private async void offrestclick(object sender, EventArgs e)
        {
            // The tapped layout's AutomationId supplies the registration id. Its child labels are
            // scanned by StyleId prefix for the offer type and the category, and the last matching
            // label wins.
            var stack = sender as StackLayout;
            var regid = stack.AutomationId;
            var offtypeh = "";
            var maincategoryth = "";
            foreach (var item in stack.Children)
            {
                if (item is Label && ((Label)item).StyleId.StartsWith("offtype"))
                {
                     offtypeh= ((Label)item).Text;
                }
                if (item is Label && ((Label)item).StyleId.StartsWith("mcategory"))
                {
                    maincategoryth = ((Label)item).Text;
                }

            }
            // "Scheme" opens the vendor offer page, "Rest" opens that restaurant's items, and any
            // other type does nothing.
            if (offtypeh == "Scheme")
            {
                await Navigation.PushAsync(new Offerven(UserIDH, lath.ToString(), longth.ToString(),maincategoryth));
            }
            if (offtypeh == "Rest")
            {
                await Navigation.PushAsync(new ItemsNew("", regid, UserIDH, "Rest", lath.ToString(), longth.ToString(), maincategoryth));
            }
        }
    }
}

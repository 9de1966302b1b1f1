/*
 * Serves as a home page that takes a user name, coordinates as strings and a main category,
 * reverse-geocodes the coordinates into a delivery label, and routes taps to other pages while
 * passing those same values along. While the page is visible, a two-second timer steps LV's
 * Position through 0, 1 and 2, then wraps. getcat fills LV with offers deserialized from an HTTP
 * JSON response. Selecting or tapping an offer opens a page keyed by that offer's registration id.
 * The category buttons reopen MainPage with a fixed category string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;
using Syrovia.Models;
using System.Diagnostics;
using System.Timers;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageNew : ContentPage
    {

        public string filtypeh { get; set; }
        public string UserIDH { get; set; }
        public string UserIDHN { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Cart navigation in TapGestureRecognizer_Tapped_1 happens only when this holds exactly
        /// "Y".
        /// </summary>
        public string cartex { get; set; }
        public string mcategoryh { get; set; }
        public string Ordnoh { get; set; }
        public string regidh { get; set; }
        /// <summary>
        /// Created anew on each appearance and disposed on disappearance.
        /// </summary>
        Timer timer;




        /// <summary>
        /// The fields are set before InitializeComponent and showloc, because showloc reads lath
        /// and longth.
        /// </summary>
        public MainPageNew(string uname,string lat, string longt, string mcategory)
        {
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Not awaited, so the constructor returns before the location labels are filled.
            showloc();
            // A null uname also passes this check, since only the empty string is excluded.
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

                var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));

                // Only the first placemark is used; if none is returned, both labels keep their
                // XAML text.
                var placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    curloc.Text = "Delivered to :" + placemark.PostalCode;
                    loct.Text = placemark.SubAdminArea;

                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature not supported on device
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (PermissionException pEx)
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
        /// Returning true marks back as handled, so the page is never popped; instead the process
        /// is asked to close its main window.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.CloseMainWindow();

            return true;
        }


        public async void getcat()
        {
            // A new client is built on every call.
            HttpClient httpClient = new HttpClient(new HttpClientHandler());

            var content = await httpClient.GetStringAsync("http://offers.example:42143/items/getofferdisall");

            // The response is expected to be a JSON array; each element maps onto Getofferdis, and
            // the list is bound to LV as is.
            List<Getofferdis> offers = JsonConvert.DeserializeObject<List<Getofferdis>>(content);

            LV.ItemsSource = offers;

        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if (cartex == "Y")
            { 
                Navigation.PushAsync(new Cart(UserIDH,  regidh,"", lath.ToString(), longth.ToString(),mcategoryh));
            }
        }

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new SearchPlace("",UserIDH,"",lath.ToString(), longth.ToString(),mcategoryh));


        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Users with a null or empty id go to login, all others to their profile.
            if (UserIDH == "" || UserIDH == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        private void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SearchAll( UserIDH,  lath.ToString(), longth.ToString(),mcategoryh));
        }

        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the selection is cleared, offer is null, so regno is null too and ItemsNew
            // still receives it.
            Getofferdis offer = e.CurrentSelection.FirstOrDefault() as Getofferdis;
            string regno = offer?.regid.ToString();

            Navigation.PushAsync(new ItemsNew("", regno, UserIDH,"Rest",lath.ToString(), longth.ToString(), mcategoryh));

        }

        private void Foodbutton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Food"));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Food"));
        }

        protected override void OnAppearing()
        {

            // Each appearance builds a new timer; AutoReset makes it fire every 2000 ms until it
            // is disposed.
            timer = new Timer(TimeSpan.FromSeconds(2).TotalMilliseconds);
            timer.AutoReset = true;
            timer.Enabled = true;
            // Elapsed fires on a pool thread, which is why the handler marshals to the main
            // thread.
            timer.Elapsed += Timer_Elapsed;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {

            // The null check covers a disappearance with no prior appearance.
            timer?.Dispose();
            base.OnDisappearing();
        }
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                // Positions cycle 0, 1, 2, 0: from 2 the next tick goes to 0, and from 1 it goes
                // to 2.
                if (this.LV.Position == 2)
                {
                    this.LV.Position = 0;
                }
                else
                {
                    this.LV.Position = this.LV.Position + 1;
                }
            });
        }

        private async void Homebutton_Clicked(object sender, EventArgs e)
        {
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
            // The sender is taken as a StackLayout whose AutomationId carries the registration id.
            var content = sender as StackLayout;
            var regid = content.AutomationId;
            var offtypeh = "";
            var maincategoryth = "";
            // Child Labels are matched by StyleId prefix; if several match, the last one wins.
            foreach (var view in content.Children)
            {
                if (view is Label)
                {
                    var style = (view as Label).StyleId;
                    if (style.StartsWith("offtype"))
                    {
                        offtypeh = (view as Label).Text;
                    }
                    if (style.StartsWith("mcategory"))
                    {
                        maincategoryth = (view as Label).Text;
                    }
                }
            }

            // "Scheme" opens Offerven and "Rest" opens ItemsNew; any other offer type does
            // nothing.
            if (offtypeh == "Scheme")
            {
                await Navigation.PushAsync(new Offerven( UserIDH, lath.ToString(), longth.ToString(),maincategoryth));
            }
            if (offtypeh == "Rest")
            {
                await Navigation.PushAsync(new ItemsNew("", regid, UserIDH, "Rest", lath.ToString(), longth.ToString(), maincategoryth));
            }
        }
    }
}

/*
 * Reverse-geocodes the latitude and longitude strings passed to the page and shows the postal code
 * and sub-admin area. It also sends taps on the user button and the search controls to other
 * pages, passing along the same user id, coordinates and category. The constructor stores these
 * values before calling showloc, which reads them. A non-empty user name swaps the button image
 * for a menu icon.
 */
using FFImageLoading;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NARest : ContentPage
    {
        public string filtypeh { get; set; }
        public string UserIDH { get; set; }
        public string UserIDHN { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string cartex { get; set; }
        public string mcategoryh { get; set; }
       
        public NARest(string uname, string lat, string longt, string mcategory)
		{
			InitializeComponent();
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            UserIDH = uname;
            // showloc is async void, so the constructor returns before geocoding ends; the labels
            // fill in later, and any failure appears as an alert rather than escaping the
            // constructor.
            showloc();
          
            if (uname != null && uname != "")
            {
                userprbt.Source = "menu.png";
                userprbt.WidthRequest = 50;
                userprbt.HeightRequest = 50;
            }
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // A null or empty user id counts as not signed in and leads to the login page; any
            // other value opens the profile page.
            if (UserIDH == "" || UserIDH == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
       
        //show location
        private async void showloc()
        {
            try
            {
                IEnumerable<Placemark> placemarks = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));
                // A null result or an empty sequence yields no placemark, and the labels keep
                // their earlier text.
                var placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    curloc.Text = "Delivered to :" + placemark.PostalCode;
                    loct.Text = placemark.SubAdminArea;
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

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));
        }
        /// <summary>
        /// Does the same as ImageButton_Clicked_1, so the tap gesture and the image button open the
        /// same search page.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));
        }   
    }
}

/*
 * Shows the user's delivery location and, for a signed-in user, a profile menu loaded from the
 * delivery API, then opens the page that matches a tapped menu entry. The constructor stores the
 * user name, latitude, longitude and category in four properties, and every navigation handler
 * passes them on, so each page opened from here receives the same context. The location lookup and
 * the menu load both start from the constructor without being awaited, and their failures appear
 * as alerts. A switch handler sends the open/closed display state to the API.
 */
using Syrovia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.DeviceInfo;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileInfo : ContentPage
    {
        /// <summary>
        /// These properties keep the constructor arguments as given; latitude and longitude stay
        /// strings and are parsed only in showloc.
        /// </summary>
        public string useridh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }

        public ProfileInfo(string uname, string lat, string longt,string mcategory)
        {
            InitializeComponent();
            useridh = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            
            // showloc is async void, so the constructor carries on and the location labels fill in
            // later when the placemark arrives.
            showloc();
            // Only a non-empty user name loads the menu and swaps the image button to the menu
            // icon; anonymous visitors keep the button as it was before.
            if (uname != null && uname != "")
            {
                getprofilemenu(useridh);
                userprbt.Source = "menu.png";
                userprbt.WidthRequest = 50;
                userprbt.HeightRequest = 50;

            }

        }
        // Show the postcode and area of the current location
        private async void showloc()
        {
            try
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth));
                // Only the first placemark is used; a null or empty result leaves both labels
                // unchanged.
                Placemark placemark = placemarks?.FirstOrDefault();
                if (placemark != null)
                {
                    curloc.Text = "Delivered to :" + placemark.PostalCode;
                    loct.Text = placemark.SubAdminArea;
                }
             }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Each catch shows the exception message in the same alert; the specific clauses
                // must come before the general one because C# rejects a base-type catch placed
                // ahead of derived ones.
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
            // A null user name and an empty one both count as signed out and lead to login;
            // otherwise a fresh ProfileInfo is pushed on top of this one.
            if (useridh == "" || useridh == null)
            {
                Navigation.PushAsync(new LoginPage(useridh, lath.ToString(), longth.ToString(),mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(useridh, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        // Retrieve profile menu
        public async void getprofilemenu(string uname)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            // EscapeDataString percent-encodes the name so characters such as spaces or & cannot
            // break the query, and it throws on null, hence the fallback to an empty string.
            String url = "http://delivery-api.example:42143/items/getprofilemenu?uname=" + System.Uri.EscapeDataString(uname ?? "");
            try
            {
                var responseString = await client.GetStringAsync(url);
                // The response must be a JSON array of Valresult; each element's RESULT text later
                // drives menulist_ItemTapped, so the server's labels have to match the strings
                // compared there.
                List<Valresult> menulst = JsonConvert.DeserializeObject<List<Valresult>>(responseString);
                menulist.ItemsSource = menulst;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        // On selecting  menu item navigate to corresponding page
        private async void menulist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Valresult details = e.Item as Valresult;
            // RESULT is compared exactly and case-sensitively; a label not listed below does
            // nothing when tapped.
            if (details.RESULT == "My Profile")
            {
                await Navigation.PushAsync(new MyProfile(useridh, lath.ToString(), longth.ToString(), mcategoryh));
            }
            if (details.RESULT == "Orders")
            {
                await Navigation.PushAsync(new MyOrders(useridh, lath.ToString(), longth.ToString(), mcategoryh));
            }
            if (details.RESULT == "Address")
            {
                await Navigation.PushAsync(new Address(useridh, "", lath, longth, mcategoryh));
            }
            if (details.RESULT == "Home")
            {
                // Home opens Menutypes when no category has been chosen yet, and MainPage with the
                // current category otherwise.
                if(mcategoryh== "" || mcategoryh== null)                
                {
                    await Navigation.PushAsync(new Menutypes(useridh, lath, longth, mcategoryh));
                }
                else
                {
                    await Navigation.PushAsync(new MainPage(useridh, lath, longth, mcategoryh));
                }
                  
            }
            if (details.RESULT == "Help")
            {
                Navigation.PushAsync(new Help(useridh, lath, longth,mcategoryh));
            }
            if (details.RESULT == "Logout")
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                String url = "http://delivery-api.example:42143/items/logout?uname=" + System.Uri.EscapeDataString(useridh ?? "");
                try
                {
                    // The login page is pushed only after the logout call returns and parses; if
                    // either step throws, the user stays here and sees an alert instead.
                    var responseString = await client.GetStringAsync(url);
                    List<Valresult> menulst = JsonConvert.DeserializeObject<List<Valresult>>(responseString);
                    await Navigation.PushAsync(new LoginPage(useridh,lath.ToString(), longth.ToString(), mcategoryh));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }
        // Update restaurant open/closed display on change event
        private async void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            Switch toggle = sender as Switch;
            HttpClient client = new HttpClient(new HttpClientHandler());
            if (toggle != null)
            {
                // The handler searches the switch's sibling controls in its parent grid, so one
                // handler can serve switches in repeated rows, and it changes only labels whose
                // StyleId starts with "available".
                Grid mainGrid = toggle.Parent as Grid;
                foreach (var child in mainGrid.Children)
                {
                    if (child is Label)
                    {
                        var lbl = (Label)child;

                        string txt = lbl.Text;
                        if (lbl.StyleId.StartsWith("available"))
                        {
                            // On sends display=1 and shows Open, off sends display=0 and shows
                            // Closed; the label is updated before the request, so it reflects the
                            // new state while the call is still pending.
                            if (toggle.IsToggled)
                            {
                                lbl.Text = "Open";
                                String url = "http://delivery-api.example:42143/items/updrestdis?uname=" + System.Uri.EscapeDataString(useridh ?? "") + "&display=1";
                                var responseString = await client.GetStringAsync(url);
                                JsonConvert.DeserializeObject<List<Getitemlist>>(responseString);
                            }
                            else
                            {
                                lbl.Text = "Closed";
                                String url = "http://delivery-api.example:42143/items/updrestdis?uname=" + System.Uri.EscapeDataString(useridh ?? "") + "&display=0";
                                var responseString = await client.GetStringAsync(url);
                                JsonConvert.DeserializeObject<List<Getitemlist>>(responseString);
                            }
                        }
                    }
                }
            }
        }
        // On selecting search place  navigate  to search page
        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {  
                // Both SearchPlace handlers pass the same arguments: empty strings in the first
                // and third positions and the user name in the second.
                await Navigation.PushAsync(new SearchPlace("",useridh,"", lath.ToString(), longth.ToString(), mcategoryh));
        }
        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
              await Navigation.PushAsync(new SearchPlace("", useridh,"", lath.ToString(), longth.ToString(), mcategoryh));
        }
        // On tap of Image button navigate to user login / user profile page
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Same rule as UserImageButton_Clicked: no user name opens login, otherwise another
            // ProfileInfo page.
            if (useridh == "" || useridh == null)
            {
                Navigation.PushAsync(new LoginPage(useridh, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(useridh, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
    }
}

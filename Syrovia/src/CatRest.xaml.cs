/*
 * Shows restaurants for one category near a latitude/longitude, together with a list of nearby
 * offers, and routes taps on them to other pages. The constructor stores the user, location and
 * main category, then starts two fire-and-forget requests that fill the Category and LV lists when
 * their responses arrive. The tap handlers read the item's name from the tapped layout's
 * AutomationId and its id and open/closed status from sibling labels found by StyleId prefix. Most
 * then log a recent search on the server before opening an item page. Most handlers pass UserIDH,
 * lath, longth and mcategoryh on to the next page, so these fields carry the page's state through
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.ObjectModel;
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
    public partial class CatRest : ContentPage
    {
        /// <summary>
        /// Set to "Rest" in the constructor. It is sent as the searchtype query value and passed on
        /// to item pages. Cat_SelectionChanged logs a search only while it equals "Rest".
        /// </summary>
        public string filtypeh { get; set; }
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Read only by TapGestureRecognizer_Tapped_1, which opens the cart only when this is
        /// exactly "Y".
        /// </summary>
        public string cartex { get; set; }
        public ObservableCollection<Getcategory> Seasonlist { get; set; } = new ObservableCollection<Getcategory>();

        public string mcategoryh { get; set; }
        
        public CatRest(string uname, string cat,string lat,string longt, string mcategory)
        {
            InitializeComponent();



             UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // GetRep and getoff are async void, so the constructor returns before either request
            // completes. Each list fills whenever its own response arrives, and their failures
            // surface only as alerts.
            GetRep(cat);
            getoff(lath, longt);
            filtypeh = "Rest";
            mcatsearch.Text = "Showing results in " +  mcategory;

        }
        /// <summary>
        /// Pushes a fresh MainPage instead of popping this page. Returning true stops the
        /// platform's default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            return true;
        }
        private async void Button_Clicked_1(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }
        public async void GetRep(string cat)
        {
            try
            {
                HttpClient h = new HttpClient(new HttpClientHandler());
                // Coordinates are parsed in the current culture and re-emitted with the invariant
                // culture, so "12,5" under a comma-decimal culture is sent as "12.5". cat is
                // escaped and sent as an empty value when null, while mcategoryh is appended as it
                // is.
                var json = await h.GetStringAsync("http://api.example:42143/items/getrestlistcat?lat=" + Convert.ToDouble(lath).ToString(CultureInfo.InvariantCulture) + "&tlong=" + Convert.ToDouble(longth).ToString(CultureInfo.InvariantCulture) + "&cat=" + Uri.EscapeDataString(cat ?? "") + "&mcategory=" + mcategoryh);

                var obj = JsonConvert.DeserializeObject<List<Getrestlistuser>>(json);
                // A null or empty result opens the NARest page instead of showing an empty list.
                if (obj == null || obj.Count == 0)
                {
                    await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                }
                else
                {
                    Category.ItemsSource = obj;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
            
        }
        public async void getoff(string lat, string tlong)
        {
            try
            {
                HttpClient h1 = new HttpClient(new HttpClientHandler());
                // Uses the same coordinate formatting as GetRep but sends no category text. The
                // whole deserialized list is bound to LV with no empty-list check.
                var json = await h1.GetStringAsync("http://api.example:42143/items/getofferdis?lat=" + Convert.ToDouble(lat).ToString(CultureInfo.InvariantCulture) + "&tlong=" + Convert.ToDouble(tlong).ToString(CultureInfo.InvariantCulture) + "&mcategory=" + mcategoryh);

                var obj1 = JsonConvert.DeserializeObject<List<Getofferdis>>(json);
                LV.ItemsSource = obj1;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Expects the sender to be a StackLayout whose AutomationId holds the item name, and
        /// ignores any other sender.
        /// </summary>
        private async void subimg_Clicked(object sender, EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;
            string rs = "";

            string cookid = CrossDeviceInfo.Current.Id;
            if (stackLayout != null)
            {
                string menucategory = stackLayout.StyleId;
                string mname = stackLayout.AutomationId;

                // Requires a fixed visual tree: the tapped layout sits in an AbsoluteLayout inside
                // a Frame, and the Frame sits in a StackLayout. The id and status labels are
                // looked up among that outer StackLayout's StackLayout children.
                var v1 = (stackLayout.Parent as AbsoluteLayout).Parent as Frame;
                var v2 = (v1.Parent as StackLayout);
                string regidh = "";
                foreach (var child in v2.Children)
                {
                    if (child is StackLayout)
                    {
                        foreach (var c in ((StackLayout)child).Children)
                        {
                            if (c is Label)
                            {
                                var text = ((Label)c).Text;
                                var stext = ((Label)c).StyleId;
                                // Matching is by StyleId prefix. If several labels match, the last
                                // one scanned overwrites the earlier values.
                                if (stext.StartsWith("regid"))
                                {
                                    regidh = text;
                                }
                                if (stext.StartsWith("reststa"))
                                {
                                    rs = text;

                                }

                            }
                        }
                    }
                }


                var httpclient = new HttpClient(new HttpClientHandler());


                // A status containing "Closed" opens ClosedItem without logging a search. Any
                // other status, including an empty one when no label matched, logs the search
                // first.
                if (rs.Contains("Closed"))
                {
                    await Navigation.PushAsync(new ClosedItem(mname, regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                }
                else
                {
                    try
                    {
                        // Navigation follows only a successful request. If the request fails, the
                        // alert is shown and the page stays put.
                        var json = await httpclient.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(mname ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        var result = JsonConvert.DeserializeObject<List<Valresult>>(json);

                        await Navigation.PushAsync(new ItemsNew(mname, regidh, UserIDH, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }

            }
        }

        
        /// <summary>
        /// Only an empty string counts as logged out. Any other value, null included, opens
        /// ProfileInfo.
        /// </summary>
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (UserIDH == "")
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
       
        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the selection is cleared or is not a Getcategory, uname is null and Category
            // still opens with it.
            var itemSelected = (e.CurrentSelection.FirstOrDefault() as Getcategory);
            string uname = itemSelected?.uname;
            Navigation.PushAsync(new Category(uname , UserIDH, filtypeh, lath, longth, mcategoryh));
        }

        private async void Cat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cookid = CrossDeviceInfo.Current.Id;
            var httpclient = new HttpClient(new HttpClientHandler());
            var itemSelected = (e.CurrentSelection.FirstOrDefault() as Getcatlist);
            // details ends up as the first non-null value of cat1, cat2 and cat3 in that order.
            // For example, cat1 null and cat2 "Pizza" gives "Pizza".
            string details = itemSelected?.cat1;

            if(details == null)
            {
                var itemSelected1 = (e.CurrentSelection.FirstOrDefault() as Getcatlist);
                details = itemSelected?.cat1;
            }
            if(details == null)
            {
                var itemSelected2 = (e.CurrentSelection.FirstOrDefault() as Getcatlist);
                details = itemSelected?.cat2;
            }
            if (details == null)
            {
                var itemSelected2 = (e.CurrentSelection.FirstOrDefault() as Getcatlist);
                details = itemSelected?.cat3;
            }

            // When all three are null, the search text is empty and ItemsNew opens with the name
            // "a". Both branches pass "0" as the id.
            if (details == null)
            {
                try
                {
                    if (filtypeh == "Rest")
                    {
                        var json = await httpclient.GetStringAsync("http://api.example:42143/items/recentsearchupd?recentsearch=" + Uri.EscapeDataString(details ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        var result = JsonConvert.DeserializeObject<List<Valresult>>(json);
                    }
                    await Navigation.PushAsync(new ItemsNew("a", "0", UserIDH, filtypeh, lath, longth, mcategoryh));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }

            else
            {
                try
                {
                    if (filtypeh == "Rest")
                    {

                        var json = await httpclient.GetStringAsync("http://api.example:42143/items/recentsearchupd?recentsearch=" + Uri.EscapeDataString(details ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        var result = JsonConvert.DeserializeObject<List<Valresult>>(json);


                    }

                    // A failed log request skips this navigation and only shows the alert.
                    await Navigation.PushAsync(new ItemsNew(details, "0", UserIDH, filtypeh, lath, longth, mcategoryh));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        private void additem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Additem(UserIDH,lath, longth, mcategoryh));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SearchList(UserIDH, lath,longth,mcategoryh));
        }

        /// <summary>
        /// Same idea as subimg_Clicked, but the id and status labels are direct children of the
        /// tapped layout. This handler passes filtypeh rather than a literal "Rest".
        /// </summary>
        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;
            string rs = "";

            string cookid = CrossDeviceInfo.Current.Id;
            if (stackLayout != null)
            {
                string menucategory = stackLayout.StyleId;
                string mname = stackLayout.AutomationId;
                var Parent = stackLayout.Parent as StackLayout;
                string regidh ="";
                foreach (var child in stackLayout.Children)
                {
                    if (child is Label)
                    {

                        var text = ((Label)child).Text;
                        var stext = ((Label)child).StyleId;
                        if (stext.StartsWith("regid"))
                        {
                            regidh = text;
                        }
                        if (stext.StartsWith("reststa"))
                        {
                            rs = text;

                        }



                    }
                }

                var httpclient = new HttpClient(new HttpClientHandler());


                // A closed item does nothing here: there is no alert and no navigation.
                if (!rs.Contains("Closed"))
                {
                    try
                    {
                        var json = await httpclient.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(mname ?? "") + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                
                        var result = JsonConvert.DeserializeObject<List<Valresult>>(json);
                  
                            await Navigation.PushAsync(new ItemsNew(mname, regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                    
                }

            }
        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Opens the place search with empty first and third arguments, exactly as
            // ImageButton_Clicked_1 does.
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "",lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));

        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            if(cartex == "Y")
            {
                // Takes the user and id from the UserID and regid labels' Text rather than from
                // UserIDH or a scanned id.
                Navigation.PushAsync(new Cart(UserID.Text, regid.Text, "", lath.ToString(), longth.ToString(), mcategoryh));

            }
        }

        private async void offrestclick(object sender, EventArgs e)
        {
            StackLayout stackLayout = sender as StackLayout;

            // The offer's AutomationId is used as the id passed to ItemsNew in the "Rest" case.
            string stid = stackLayout.AutomationId;
            string otype = "";
            string mcathval = "";
            foreach(var child in stackLayout.Children)
            {
                if(child is Label)
                {
                    string stext = ((Label)child).StyleId;
                    if(stext.StartsWith("offtype"))
                    {
                        otype = ((Label)child).Text;
                    }
                    // The offer's own category label replaces mcategoryh for the page that opens
                    // next.
                    if (stext.StartsWith("mcategory"))
                    {
                        mcathval = ((Label)child).Text;
                    }
                }
            }
            // "Scheme" opens the vendor offers page and "Rest" opens that restaurant's items. Any
            // other offtype, including an empty one when no label matched, leaves the page
            // unchanged.
            if(otype == "Scheme")
            {
                await Navigation.PushAsync(new Offerven(UserIDH, lath.ToString(), longth.ToString(),mcathval));
            }

            if (otype == "Rest")
            {
                await Navigation.PushAsync(new ItemsNew("", stid, UserIDH, "Rest", lath.ToString(), longth.ToString(), mcathval));
            }
        }
    }
}

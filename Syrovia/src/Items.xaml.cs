/*
 * Shows one restaurant's menu page. The constructor stores its arguments in properties, then
 * starts several async void loaders. Each loader calls an HTTP endpoint, deserializes a JSON list
 * with Newtonsoft and writes the results into named XAML elements. The loaders are not awaited, so
 * their UI updates can land in any order. The first appearance and each later one check whether
 * the restaurant is open and push the main page when it reports Closed. The plus and minus
 * handlers walk up the visual tree from the tapped control to read the item's code, name and
 * price. They then change the quantity label, send the new quantity to the cart and refresh the
 * cart summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using Syrovia.Models;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Items : ContentPage
    {
        /// <summary>
        /// Null or empty means no signed-in user: the cart bar is hidden, and the user button opens
        /// the login page instead of the profile.
        /// </summary>
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string subcath { get; set; }
        public string filttypeh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public int offcnt { get; set; }
        /// <summary>
        /// Holds the length of the next booking date text once getrestdet succeeds; it stays zero
        /// until then or after a failed call.
        /// </summary>
        public int nextbooklen { get; set; }

        /// <summary>
        /// Each successful GetRep call replaces this with the latest item list, the same list that
        /// is bound to itemsview.
        /// </summary>
        List<Getitemlistid> listOfTableItems = new List<Getitemlistid>();
        double previousOffset = 0;
        /// <summary>
        /// Stays false until OnAppearing runs once, so that handler can tell the first appearance
        /// from later ones.
        /// </summary>
        bool appeared = false;
        /// <summary>
        /// Stores every argument in a property before any loader starts, because the loaders read
        /// these properties to build their URLs.
        /// </summary>
        public Items(string subcat, string regid, string uname, string filttype, string lat, string longt, string mcategory)
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            regidh = regid;
            this.UserIDH = uname;
            subcath = subcat;
            lath = lat;
            longth = longt;
            filttypeh = filttype;
            mcategoryh = mcategory;

            // checkclose, GetRep, getrestdet and getcartsum are async void, so each one returns at
            // its first await and the constructor goes on without waiting for any of them.
            checkclose();
            
            GetRep(filttype);
            getrestdet();
            getoff();
            // The cart summary is fetched only for a non-empty user name; for null or empty names
            // the bottom frame is hidden.
            if (uname != null)
            {
                if (uname != "")
                {
                    getcartsum(uname);
                }
                else
                {
                    botframe.IsVisible = false;
                }
            }
            else
            {
                botframe.IsVisible = false;
            }
        }

        /// <summary>
        /// Asks the server whether the restaurant is open; when the first result reads Closed, it
        /// shows an alert and pushes the main page. An empty result list throws on index 0 and
        /// lands in the catch, which shows the exception message.
        /// </summary>
        public async void checkclose() {
            HttpClient client = new HttpClient();
            var httpUrl = "http://orders.example:42143/items/restopen?regid=" + regidh;
            try
            {
                List<Valresult> RestOpendet = JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(httpUrl));
                if(RestOpendet[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await this.Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// On each appearance after the first, shows the loading image and repeats the open check.
        /// If the restaurant is open, it reloads the item list and the cart summary so that changes
        /// made on other pages appear.
        /// </summary>
        protected async override void OnAppearing()
        {
            // the constructor has checked and loaded the page for its first appearance
            if (!appeared)
            {
                appeared = true;
                return;
            }
            // GetRep hides loadimg again once the list arrives; if the request fails, it stays
            // visible.
            loadimg.IsVisible = true;

            HttpClient clientok = new HttpClient();
            var httpUrlok = "http://orders.example:42143/items/restopen?regid=" + regidh;
            try
            {
                List<Valresult> RestOpendet = JsonConvert.DeserializeObject<List<Valresult>>(await clientok.GetStringAsync(httpUrlok));
                if (RestOpendet[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    this.Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
                else {

                    // Reloads with the filter type given to the constructor, so the list keeps the
                    // same filter.
                    GetRep(filttypeh);
                    if (UserIDH != null)
                    {
                        if (UserIDH != "")
                        {
                            getcartsum(UserIDH);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Handles back by pushing the main page instead of popping this one. Returning true stops
        /// the platform from doing its own back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
            return true;
        }

        /// <summary>
        /// Reads the last known device location and, when there is one, reverse-geocodes it to its
        /// first placemark. Failures, including devices without the feature, are shown in an alert.
        /// </summary>
        private async void showloc()
        {
            try
            {
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    var placemark = placemarks?.FirstOrDefault();
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Handle not supported on device exception
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (Exception ex)
            {
                // Unable to get location
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Routes to the login page when no user is known and to the profile page otherwise,
        /// passing along the location and category.
        /// </summary>
        void UserImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (UserIDH == "" || UserIDH == null)
            {
                this.Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else {
                this.Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        /// <summary>
        /// Fetches the cart summary for the user in the current category and toggles the cart
        /// frames. Each row with a positive item count fills in the restaurant id, count and name
        /// and shows the frames; a row with zero or fewer hides them. With several rows the last
        /// one decides visibility, and an empty list leaves the frames as they were.
        /// </summary>
        public async void getcartsum(string uname)
        {
            HttpClient client = new HttpClient();
            var httpUrl = "http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh;

            try
            {
                List<Getordcartsum> listOfTableItems1 = JsonConvert.DeserializeObject<List<Getordcartsum>>(await client.GetStringAsync(httpUrl));

                for (int j = 0; j < listOfTableItems1.Count; j++)
                {
                    Getordcartsum found = listOfTableItems1[j];
                    if (Convert.ToInt32(found.noofitems) > 0)
                    {
                        regid.Text = found.regid;
                        cotsumframe.IsVisible = true;
                        botframe.IsVisible = true;
                        cartitem.Text = found.noofitems;
                        // For exactly one item, itemsadd keeps whatever text it already had; only
                        // counts above one set the plural text.
                        if (Convert.ToInt32(found.noofitems) > 1)
                        {
                            itemsadd.Text = " Items added";
                        }
                        resturent.Text = found.resturent;
                    }
                    else
                    {
                        cotsumframe.IsVisible = false;
                        botframe.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Loads the restaurant's items with the given filter, sending regidh as the subcat
        /// parameter and the URL-escaped user name, with null sent as empty. On success it binds
        /// the list to itemsview, hides the loading image and shows dis1.
        /// </summary>
        public async void GetRep(string filttype)
        {
            HttpClient client = new HttpClient();
            var httpUrl = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=" + filttype + "&uname=" + Uri.EscapeDataString(UserIDH ?? "");

            try
            {
                List<Getitemlistid> listOfItems = JsonConvert.DeserializeObject<List<Getitemlistid>>(await client.GetStringAsync(httpUrl));
                listOfTableItems = listOfItems;

                itemsview.ItemsSource = listOfItems;

                Task.WaitAll();
                loadimg.IsVisible = false;
                dis1.IsVisible = true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void getrestdet() {

            HttpClient client = new HttpClient();
            // The coordinates are written with InvariantCulture, so the decimal separator in the
            // query is always a dot, for example 77.59 rather than 77,59.
            var httpUrl = "http://orders.example:42143/items/getreginfouser?regid="+ regidh + "&lat=" + Convert.ToDouble(lath).ToString(CultureInfo.InvariantCulture) + "&longt=" + Convert.ToDouble(longth).ToString(CultureInfo.InvariantCulture);
            try
            {
                List<Getreginfouser> restdet = JsonConvert.DeserializeObject<List<Getreginfouser>>(await client.GetStringAsync(httpUrl));
            
                restname.Text = restdet[0].entityname;
                restnamescr.Text = restdet[0].entityname;
                rating.Text = restdet[0].rating.ToString();
                keyword.Text = restdet[0].keyword;
                location.Text = restdet[0].subloc;
                distance.Text = restdet[0].dist;
                delchgs.Text = restdet[0].delchgs;
                nextbooklen = restdet[0].nextbookdate.Length;

                // The booking date row appears only when the text is longer than five characters;
                // shorter values, including empty, leave advbook as it was. A null date throws and
                // is reported by the catch.
                if (restdet[0].nextbookdate.Length > 5)
                {
                    nextbookdate.Text = restdet[0].nextbookdate;
                    advbook.IsVisible = true;
                }    
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Expects an AutomationId of at least four fields separated by '~': item code, name, rate
        /// and quantity. With fewer fields, indexing throws IndexOutOfRangeException.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            Button currentButton = sender as Button;
            if (currentButton != null)
            {
                String[] splData = currentButton.AutomationId.Split('~');
                String ItemCodeh = splData[0];
                String ItemNameh = splData[1];
                String rate = splData[2];
                String QuantityH = splData[3];          
            }


        }

        /// <summary>
        /// Handles the plus control of an item card. The sender's parent holds the quantity label.
        /// Seven parent steps up, a Grid holds an itemdet StackLayout whose labels, picked by
        /// StyleId prefix, give the item code, name and price.
        /// </summary>
        async void inc_Clicked(System.Object sender, System.EventArgs e)
        {
            var ctrlClick = sender as StackLayout;
            int Q = 1;
            string rate = "";

            // Each step uses 'as', so any nesting other than this exact chain yields null, and the
            // next Parent access throws a NullReferenceException outside the try.
            var label1 = ctrlClick.Parent as StackLayout;

            var d1 = label1.Parent as Frame;
            var d2 = d1.Parent as StackLayout;
            var d3 = d2.Parent as AbsoluteLayout;
            var d4 = d3.Parent as AbsoluteLayout;
            var d5 = d4.Parent as Frame;
            var d6 = d5.Parent as StackLayout;
            var d7 = d6.Parent as Grid;

            String ItemCodeh = "";
            String ItemNameh = "";
            String perval = "";
            
            var d8 = d2.Parent;

            foreach (var child in d7.Children)
            {
                if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("itemdet"))
                {
                    foreach (var child1 in ((StackLayout)child).Children)
                    {
                        if (child1 is Label)
                        {
                            string dataid = ((Label)child1).Text;
                            string id = ((Label)child1).StyleId;

                            if (id.StartsWith("ItemCode"))
                            {
                                ItemCodeh = dataid;
                            }

                            if (id.StartsWith("ItemName"))
                            {
                                ItemNameh = dataid;
                            }

                            if (id.StartsWith("pricehid"))
                            {
                                rate = dataid.Replace("₹", "");
                            }
                        }
                    }
                }

            }

            HttpClient client = new HttpClient();
            // The quantity changes here only when the server returns no customized entries for
            // this parent item; otherwise the handler does nothing more.
            var httpUrl = "http://orders.example:42143/items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh;
            try
            {
                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(httpUrl));
                if(customized == null || customized.Count <= 0) {
                    foreach (var child in label1.Children)
                    {
                        if (child is Label)
                        {
                            string it = ((Label)child).Text;
                            string id = ((Label)child).StyleId;
                            string autoid = ((Label)child).AutomationId;

                            if (id.StartsWith("Quantity"))
                            {
                                // Q starts at 1 and becomes the label value plus one; for example,
                                // a label reading 2 becomes 3 and Q is 3.
                                int qu = Convert.ToInt32(it);
                                ((Label)child).Text = (qu + 1).ToString();
                                Q = qu + 1;
                            }
                        }
                    }

                    // Amount is the rate times the new quantity; for example, rate 120 with Q 3
                    // gives 360, formatted with the current culture.
                    string Amount = (Convert.ToDouble(rate) * Convert.ToDouble(Q)).ToString();
                    addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, Q.ToString(), rate, Amount, ItemCodeh);
                    // Refreshes the cart frames and item count after the update call.
                    getcartsum(UserIDH);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Mirrors inc_Clicked for the minus control, with the same tree walk and the same check
        /// for customized items, but it never lets the quantity label fall below one.
        /// </summary>
        async void desc_Clicked(System.Object sender, System.EventArgs e)
        {
            var ctrlClick = sender as StackLayout;
            int Q = 1;
            string rate = "";

            var label1 = ctrlClick.Parent as StackLayout;

            var d1 = label1.Parent as Frame;
            var d2 = d1.Parent as StackLayout;
            var d3 = d2.Parent as AbsoluteLayout;
            var d4 = d3.Parent as AbsoluteLayout;
            var d5 = d4.Parent as Frame;
            var d6 = d5.Parent as StackLayout;
            var d7 = d6.Parent as Grid;

            String ItemCodeh = "";
            String ItemNameh = "";
            String perval = "";
            

            var d8 = d2.Parent;

            foreach (var child in d7.Children)
            {
                if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("itemdet"))
                {
                    foreach (var child1 in ((StackLayout)child).Children)
                    {
                        if (child1 is Label)
                        {
                            string dataid = ((Label)child1).Text;
                            string id = ((Label)child1).StyleId;

                            if (id.StartsWith("ItemCode"))
                            {
                                ItemCodeh = dataid;
                            }

                            if (id.StartsWith("ItemName"))
                            {
                                ItemNameh = dataid;
                            }

                            if (id.StartsWith("pricehid"))
                            {
                                rate = dataid.Replace("₹", "");
                            }
                        }
                    }
                }

            }

            HttpClient client = new HttpClient();
            var httpUrl = "http://orders.example:42143/items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh;
            try
            {
                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(httpUrl));
                if (customized == null || customized.Count <= 0) {
                    foreach (var child in label1.Children)
                    {
                        if (child is Label)
                        {
                            string it = ((Label)child).Text;
                            string id = ((Label)child).StyleId;

                            if (id.StartsWith("Quantity"))
                            {
                                int qu = Convert.ToInt32(it);

                                // Above one, the quantity drops by one and the cart is updated as
                                // in the plus handler; for example, 3 becomes 2 with amount rate
                                // times 2.
                                if ((qu - 1) > 0)
                                {


                                    ((Label)child).Text = (qu - 1).ToString();
                                    Q = qu - 1;
                                    string Amount = (Convert.ToDouble(rate) * Convert.ToDouble(Q)).ToString();

                                    addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, Q.ToString(), rate, Amount, ItemCodeh);
                                    getcartsum(UserIDH);
                                }
                                else
                                {

                                    // At a quantity of one, swaps the card's two button frames:
                                    // the frame whose StyleId starts with but1 becomes visible and
                                    // the but2 frame is hidden. The quantity label itself is left
                                    // unchanged.
                                    foreach (var child2 in d2.Children)
                                    {
                                        if (child2 is Frame)
                                        {
                                            var frameid = ((Frame)child2).StyleId;

                                            if (frameid.StartsWith("but1"))
                                            {
                                                ((Frame)child2).IsVisible = true;
                                            }

                                            if (frameid.StartsWith("but2"))
                                            {
                                                ((Frame)child2).IsVisible = false;
                                            }
                                        }
                                    }


                                    string Amount = (Convert.ToDouble(rate) * Convert.ToDouble(Q)).ToString();
                                    HttpClient client1 = new HttpClient();
                                    // Q still holds its starting value of 1 in this branch, so the
                                    // request sends quantity=1 with the item code to updcartdetst,
                                    // along with the escaped user name.
                                    var httpUrl1 = "http://orders.example:42143/items/updcartdetst?uname=" + Uri.EscapeDataString(UserIDH ?? "");
                                    httpUrl1 += "&quantity=" + Q.ToString() + "&id=" + ItemCodeh;
                                    // This request is awaited inside the label loop, so a network
                                    // failure here is also reported by the catch below.
                                    List<Valresult> UpdInfo = JsonConvert.DeserializeObject<List<Valresult>>(await client1.GetStringAsync(httpUrl1));
                                    getcartsum(UserIDH);
                                
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

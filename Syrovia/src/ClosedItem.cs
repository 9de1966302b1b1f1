/*
 * Shows one store's item list with a search filter, a header of store details and a cart summary
 * bar, and sends the user on to cart, search, login, profile or main pages. The constructor stores
 * its arguments in properties before starting the item, store-detail and cart-summary loads,
 * because those async void loaders read the properties. Each loader runs on its own and reports
 * any failure in an alert. GetRep fills listOfTableItems, and the search handler filters that
 * list. Every navigation passes UserIDH, lath, longth and mcategoryh on to the next page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using FFImageLoading.Transformations;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosedItem : ContentPage
    {
        private double previousOffset;

        /// <summary>
        /// Set once in the constructor. regidh goes into the item query as its subcat value and
        /// into the store queries as regid; subcath is stored but not read by the queries here.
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
        /// Set to the length of the store's nextbookdate string in getrestdet.
        /// </summary>
        public int nextbooklen { get; set; }
        /// <summary>
        /// The complete, unfiltered item list from the last GetRep call. Every search rebuilds the
        /// view from this list, and it stays empty until the first load finishes.
        /// </summary>
        private List<Models.Getitemlistid> listOfTableItems = new List<Models.Getitemlistid>();

        public ClosedItem(string subcat, string regid, string uname, string filttype, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            regidh = regid;
            UserIDH = uname;
            subcath = subcat;
            lath = lat;
            longth = longt;
            filttypeh = filttype;

            mcategoryh = mcategory;

            // Both calls are async void, so the constructor continues before any response arrives,
            // and the labels fill in later.
            GetRep(filttype);
            getrestdet();

            // The bottom bar is hidden for a null or empty user name. getcartsum can show it again
            // when the cart holds items.
            if (uname != null)
            {
                if (uname == "")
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
        /// This runs every time the page becomes visible, including on return from a pushed page,
        /// so the item list is reloaded with the stored filter. The cart summary is refreshed only
        /// for a non-empty user name.
        /// </summary>
        protected async override void OnAppearing()
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                var restopen = JsonConvert.DeserializeObject<List<Models.Valresult>>(await client.GetStringAsync("http://orders.example:42143/items/restopen?regid=" + regidh));

                GetRep(filttypeh);
                if (UserIDH != null)
                {
                    if (UserIDH != "")
                    {
                        getcartsum(UserIDH);
                    }
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returning true marks the press as handled, so no default pop happens; a fresh MainPage
        /// is pushed instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            
                Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
           
            return true;
        }
        /// <summary>
        /// Reverse-geocodes the last known position and skips the geocoding when no position is
        /// cached. A platform without geolocation raises FeatureNotSupportedException, which is
        /// shown separately from other errors.
        /// </summary>
        async void showloc()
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
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// A null or empty user name counts as a guest and goes to LoginPage; anyone else goes to
        /// ProfileInfo.
        /// </summary>
        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            if (UserIDH == "" || UserIDH == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        /// <summary>
        /// Rows are applied in order, and each row either shows or hides the summary frames, so the
        /// last row decides what stays visible. For example, counts of "3" then "0" end hidden. A
        /// non-numeric noofitems throws a FormatException, which the catch turns into an alert.
        /// </summary>
        public async void getcartsum(string uname)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                List<Models.Getordcartsum> cartsum = JsonConvert.DeserializeObject<List<Models.Getordcartsum>>(await client.GetStringAsync("http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh));


                for (var i = 0; i < cartsum.Count; i++)
                {
                    var row = cartsum[i];
                    if (Convert.ToInt32(row.noofitems) > 0)
                    {
                        // This keeps the store id of the cart row, which
                        // TapGestureRecognizer_Tapped_1 later uses to open the cart.
                        regid.Text = row.regid;

                        cotsumframe.IsVisible = true;
                        botframe.IsVisible = true;
                        cartitem.Text = row.noofitems;
                        // The plural text is set only above one item; for a single item the label
                        // keeps whatever text it already has.
                        if (Convert.ToInt32(row.noofitems) > 1)
                        {
                            itemsadd.Text = " Items added";
                        }
                        resturent.Text = row.resturent;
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
        /// The result replaces listOfTableItems and is bound directly as the list source. From then
        /// on, search results are bound as new ObservableCollection copies.
        /// </summary>
        public async void GetRep(string filttype)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                var items = JsonConvert.DeserializeObject<List<Models.Getitemlistid>>(await client.GetStringAsync("http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=" + filttype + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")));

                listOfTableItems = items;

                itemsview.ItemsSource = items;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Only the first row is read. An empty result throws ArgumentOutOfRangeException, and a
        /// null nextbookdate throws NullReferenceException; both reach the alert.
        /// </summary>
        private async void getrestdet()
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                // The invariant culture makes the query use a dot as the decimal separator
                // whatever the device culture. For example, "12,5" parsed under a comma culture is
                // sent as "12.5".
                var restdet = JsonConvert.DeserializeObject<List<Models.Getreginfouser>>(await client.GetStringAsync("http://orders.example:42143/items/getreginfouser?regid=" + regidh + "&lat=" + Convert.ToDouble(lath).ToString(CultureInfo.InvariantCulture) + "&longt=" + Convert.ToDouble(longth).ToString(CultureInfo.InvariantCulture)));


                restname.Text = restdet[0].entityname;
                rating.Text = restdet[0].rating.ToString();
                keyword.Text = restdet[0].keyword;
                location.Text = restdet[0].subloc;
                distance.Text = restdet[0].dist;
                delchgs.Text = restdet[0].delchgs;
                nextbooklen = restdet[0].nextbookdate.Length;
                // The advance-booking panel appears only when the date text is longer than five
                // characters; shorter text leaves it as XAML set it.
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

        private void Button_Clicked(object sender, EventArgs e)
        {
            var bt = sender as Button;

            if (bt != null)
            {


                // AutomationId is expected to hold '~'-separated fields, and index 3 needs at
                // least four of them, or IndexOutOfRangeException is thrown outside any catch.
                var splData = bt.AutomationId.Split('~');
                var regid = splData[3];


            }

        }

        /// <summary>
        /// Checks whether the current store is open before opening the cart. Only the exact result
        /// "Closed" blocks the cart and returns to MainPage; any other value opens Cart with an
        /// empty third argument.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                var restopen = JsonConvert.DeserializeObject<List<Models.Valresult>>(await client.GetStringAsync("http://orders.example:42143/items/restopen?regid=" + regidh));
                var resstat = restopen[0].RESULT;
                if (resstat == "Closed")

                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
                else
                {
                    await Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// This differs from ImageButton_Clicked in using regid.Text, the store id that getcartsum
        /// wrote from the cart row, so the check and the cart follow the store that holds the cart
        /// items rather than this page's store.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                var restopen = JsonConvert.DeserializeObject<List<Models.Valresult>>(await client.GetStringAsync("http://orders.example:42143/items/restopen?regid=" + regid.Text));
                var resstat = restopen[0].RESULT;
                if (resstat == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
                else
                {

                    await Navigation.PushAsync(new Cart(UserIDH, regid.Text, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RestSearch(regidh, UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// The filter always starts from the full listOfTableItems, so deleting characters widens
        /// the results again. The match is a case-insensitive substring test on itemcodeName; for
        /// example, "TEA" matches "Green tea".
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue) || e.NewTextValue == "")
            {
                itemsview.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Models.Getitemlistid>(
                    listOfTableItems
                    );
            }
            else
            {

                itemsview.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Models.Getitemlistid>(
                    listOfTableItems.Where(x => x.itemcodeName.ToLowerInvariant().Contains(e.NewTextValue.ToLowerInvariant()))
                    );

            }

        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// After the user confirms, the replace request runs, the summary frames are hidden and the
        /// items are reloaded. The reload uses the fixed filter "Rest" instead of filttypeh.
        /// Choosing No does nothing.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());

            try
            {
                bool answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                if (answer == true)
                {
                    var replaced = JsonConvert.DeserializeObject<List<Models.Valresult>>(await client.GetStringAsync("http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;
                    List<Models.Getitemlistid> items = JsonConvert.DeserializeObject<List<Models.Getitemlistid>>(await client.GetStringAsync("http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "")));


                    // Only the view is rebound here. listOfTableItems still holds the earlier
                    // list, and that earlier list is what the search filter reads.
                    itemsview.ItemsSource = items;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

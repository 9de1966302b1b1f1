/*
 * Home page of a location-based ordering app. It highlights the chosen main-category icon, loads
 * the subcategory list, then works out who the user is and where to deliver. keeplogin is the hub:
 * it takes the user from the passed name or from a server lookup keyed by the device id. It takes
 * the position from passed coordinates, the user's last saved address, or the device's last known
 * location reverse-geocoded to a postal code. Once lath and longth are set it starts getrest,
 * getcat and popcnt with invariant-culture strings and awaits poporddet, while the tap handlers
 * read this shared state to push detail pages. Every web call builds a query string against one
 * host, deserializes a JSON list with Newtonsoft, and turns any exception into an alert.
 */
using Syrovia.Models;
using FFImageLoading;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Mode flag read by the tap handlers: "Rest" after getrest runs, "SubCat" after the
        /// subcategory list is reloaded; it is forwarded to pushed pages and sent as searchtype to
        /// the recent-search endpoint.
        /// </summary>
        public string filtypeh { get; set; }
        /// <summary>
        /// User id handed to later pages and web calls; null or empty means the page treats the
        /// user as anonymous.
        /// </summary>
        public string UserIDH { get; set; }
        /// <summary>
        /// Id returned by the device-id lookup in keeplogin; copied into UserIDH only when it is
        /// neither null nor empty.
        /// </summary>
        public string UserIDHN { get; set; }
        /// <summary>
        /// Delivery coordinates shared by all loaders; pushed pages get them via culture-dependent
        /// ToString(), web requests via invariant culture.
        /// </summary>
        public double lath { get; set; }
        public double longth { get; set; }
        public string cartex { get; set; }
        /// <summary>
        /// Main category compared against "Food", "Meat" and "General Store" in the constructor and
        /// appended to every list query.
        /// </summary>
        public string mcategoryh { get; set; }
        public string Ordnoh { get; set; }
        public ObservableCollection<Getcategory> Seasonlist { get; set; } = new ObservableCollection<Getcategory>();
        /// <summary>
        /// Number of offers from the last successful getcat call; stays 0 until that call
        /// completes.
        /// </summary>
        public int totoff { get; set; }
        private System.Timers.Timer timer;
        /// <summary>
        /// Receives the user name, optional coordinates as strings and the main category from the
        /// page that creates it. keeplogin and GetRep are async void, so the constructor returns at
        /// their first await and the page fills in as responses arrive.
        /// </summary>
        public MainPage(string uname, string lat, string longt, string mcategory)
        {
            // Named controls exist only after InitializeComponent, and every later step writes to
            // them.
            InitializeComponent();
            BuildPage();
            // Must be set before GetRep and keeplogin run, because both put it in their query
            // strings.
            mcategoryh = mcategory;
            UserIDHN = "";

            // Only the matching icon is swapped to its selected image; any other category leaves
            // all three at their defaults.
            if (mcategoryh == "Food")
            {
                Foodbutton.Source = "Foodiconsel.png";
            }
            if (mcategoryh == "Meat")
            {
                Meatbutton.Source = "meaticonsel.png";
            }
            if (mcategoryh == "General Store")
            {
                Store.Source = "storeiconsel.png";
            }
            // Not awaited: when a user name and coordinates are both passed, it calls getrest
            // before its first await, so that call's "Rest" is set before the assignments below
            // run.
            keeplogin(uname, lat, longt);

            GetRep();
            // The final value is "SubCat", matching the list GetRep loads. Any getrest call that
            // runs after this point switches it back to "Rest".
            filtypeh = "Rest";
            filtypeh = "SubCat";
        }

        /// <summary>
        /// Returning false leaves back navigation to the platform's default handling; returning
        /// true would swallow the press.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// Fetches the offers near the given coordinates for the current main category and binds
        /// them to LV. Callers pass invariant-culture strings, so a latitude of 12.5 is sent as
        /// "12.5" even on a comma-decimal device.
        /// </summary>
        public async void getcat(string lat, string tlong)
        {
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                string content = await client.GetStringAsync("http://api.example:42143/items/getofferdisnew?lat=" + lat + "&tlong=" + tlong+ "&mcategory="+ mcategoryh);
                List<getoffimg> offers = JsonConvert.DeserializeObject<List<getoffimg>>(content);
                this.LV.ItemsSource = offers;
                // If the body is JSON null, offers is null, so Count throws and the catch below
                // shows the alert.
                totoff = offers.Count;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Resolves user and position, then starts the loaders. A non-empty uname is used directly.
        /// Otherwise the device id is looked up on the server. Within each case, passed coordinates
        /// win over the saved address, and the saved address wins over the device location.
        /// </summary>
        public async void keeplogin(string uname, string lat, string longt)
        {
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                // No name supplied: the device id is the only key available to find a stored
                // login.
                if (uname == null || uname == "")
                {
                    string id = CrossDeviceInfo.Current.Id;
                    // The server maps the device id to a stored user id. An empty RESULT means no
                    // stored login, so the branches below choose by whether coordinates were
                    // passed.
                    string content = await client.GetStringAsync("http://api.example:42143/items/valcook?uname=" + id);
                    List<Valresult> values = JsonConvert.DeserializeObject<List<Valresult>>(content);
                    // Reads the first element only. An empty list throws here and lands in the
                    // catch, so no loader runs.
                    if (values[0].RESULT!="")
                    {
                        UserIDHN = values[0].RESULT;
                        UserID.Text = UserIDHN;
                        // A null RESULT passes the check above but fails here, so that device is
                        // handled as anonymous and only its own location is used.
                        if (UserIDHN != null && UserIDHN !="")
                        {
                            // Swapping the profile icon to a 50x50 menu icon marks the signed-in
                            // state on screen.
                            userprbt.Source = "menu.png";
                            userprbt.WidthRequest = 50;
                            userprbt.HeightRequest = 50;
                            UserIDH = UserIDHN;
                            // A signed-in user's first saved address is preferred over the live
                            // device position.
                            string addresscontent = await client.GetStringAsync("http://api.example:42143/items/address_user_cart?UserIDH=" + Uri.EscapeDataString(UserIDHN ?? ""));
                            List<Addressuser> addresses = JsonConvert.DeserializeObject<List<Addressuser>>(addresscontent);
                            if (addresses.Count > 0)
                            {
                                // Stored coordinates are parsed with invariant culture, so "12.97"
                                // reads the same on devices whose locale uses a decimal comma.
                                lath = Convert.ToDouble(addresses[0].last_latitude, CultureInfo.InvariantCulture);
                                longth = Convert.ToDouble(addresses[0].last_longitude, CultureInfo.InvariantCulture);
                                this.curloc.Text = "Delivered to :" + addresses[0].last_pincode;
                                this.loct.Text = addresses[0].last_location;
                                userpincode.pincode = addresses[0].last_pincode;
                                // These three loaders are async void and not awaited. They run
                                // side by side and finish in any order, and only poporddet below
                                // is awaited.
                                getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                            }
                            else
                            {
                                // No saved address: fall back to the last known device position.
                                // If the location or its first placemark is null, no loader runs
                                // and the labels keep their current text.
                                var coder = new Geocoder();
                                var location = await Geolocation.GetLastKnownLocationAsync();
                                if (location != null)
                                {
                                    lath = location.Latitude;
                                    longth = location.Longitude;
                                    var locations = await Geocoding.GetPlacemarksAsync(lath, longth);
                                    var placemark = locations?.FirstOrDefault();
                                    if (placemark != null)
                                    {
                                        this.curloc.Text = "Delivered to :" + placemark.PostalCode;
                                        userpincode.pincode = placemark.PostalCode;
                                        getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                        getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                        popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                            // Cart summary and order details load for a signed-in user even when
                            // no position was found.
                            getcartsum();
                            await poporddet();
                        }
                        else
                        {
                            // The lookup produced a null id, so the device is treated as anonymous
                            // and only its own position is used.
                            var coder = new Geocoder();
                            var location = await Geolocation.GetLastKnownLocationAsync();
                            if (location != null)
                            {
                                lath = location.Latitude;
                                longth = location.Longitude;
                                var locations = await Geocoding.GetPlacemarksAsync(lath, longth);
                                var placemark = locations?.FirstOrDefault();
                                if (placemark != null)
                                {
                                    this.curloc.Text = "Delivered to :" + placemark.PostalCode;
                                    this.loct.Text = placemark.SubAdminArea;
                                    userpincode.pincode = placemark.PostalCode;
                                    getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    await poporddet();
                                }
                            }
                        }
                    
                    } 
                    else if (lat == "" || lat == null)
                    {
                        var coder = new Geocoder();
                        var location = await Geolocation.GetLastKnownLocationAsync();
                        if (location != null)
                        {
                            lath = location.Latitude;
                            longth = location.Longitude;
                            var locations = await Geocoding.GetPlacemarksAsync(lath, longth);
                            var placemark = locations?.FirstOrDefault();
                            if (placemark != null)
                            {
                                this.curloc.Text = "Delivered to :" + placemark.PostalCode;
                                this.loct.Text = placemark.SubAdminArea;
                                userpincode.pincode = placemark.PostalCode;
                                getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                await poporddet();
                            }
                        }
                    }
                    else 
                    {
                        // Passed coordinates are parsed with the current culture here, then
                        // re-formatted with invariant culture for the requests. The label reuses
                        // whatever postal code userpincode.pincode already holds.
                        lath = Convert.ToDouble(lat);
                        longth = Convert.ToDouble(longt);
                        this.curloc.Text = "Delivered to :" + userpincode.pincode;
                        getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        await poporddet();
                    }
                }
                else
                {
                    // A caller-supplied name is trusted as the user id without a server lookup,
                    // and the profile icon switches to the signed-in look.
                    UserID.Text = uname;
                    UserIDH = uname;
                    userprbt.Source = "menu.png";
                    userprbt.WidthRequest = 50;
                    userprbt.HeightRequest = 50;
                    // Passed coordinates take priority; the saved address is consulted only when
                    // none were given.
                    if (lat == "" || lat== null)
                    {
                        string addresscontent = await client.GetStringAsync("http://api.example:42143/items/address_user_cart?UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<Addressuser> addresses = JsonConvert.DeserializeObject<List<Addressuser>>(addresscontent);
                        if (addresses.Count>0)
                        {
                            this.curloc.Text = addresses[0].last_location;
                            lath = Convert.ToDouble(addresses[0].last_latitude, CultureInfo.InvariantCulture);
                            longth = Convert.ToDouble(addresses[0].last_longitude, CultureInfo.InvariantCulture);
                            this.curloc.Text = "Delivered to :" + addresses[0].last_pincode;
                            userpincode.pincode = addresses[0].last_pincode;
                            getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                            getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                            popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                            await poporddet();
                        }
                        else
                        { 
                            // No saved address for this user: same device-location fallback as the
                            // anonymous path, including doing nothing if location or placemark is
                            // null.
                            var coder = new Geocoder();
                            var location = await Geolocation.GetLastKnownLocationAsync();
                            if (location != null)
                            {
                                lath = location.Latitude;
                                longth = location.Longitude;
                                var locations = await Geocoding.GetPlacemarksAsync(lath, longth);
                                var placemark = locations?.FirstOrDefault();
                                if (placemark != null)
                                {
                                    this.curloc.Text = "Delivered to :" + placemark.PostalCode;
                                    this.loct.Text = placemark.SubAdminArea;
                                    userpincode.pincode = placemark.PostalCode;
                                    getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                    await poporddet();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Coordinates came from the caller, so no address or geolocation lookup is
                        // made.
                        lath = Convert.ToDouble(lat);
                        longth = Convert.ToDouble(longt);
                        this.curloc.Text = "Delivered to :" + userpincode.pincode;
                        getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        getcat(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        popcnt(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        await poporddet();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the chain, whether network, JSON, indexing, number parsing or
                // geolocation, ends here with one alert. Loaders already started keep running.
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }

        /// <summary>
        /// Loads the subcategory list for the main category into Category. It matches dish_Clicked
        /// but changes neither filtypeh nor visibility.
        /// </summary>
        public async void GetRep()
        {
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                string contents = await client.GetStringAsync("http://api.example:42143/items/getsubcategorylist?mcategory="+ mcategoryh);
                List<Getcatlist> categories = JsonConvert.DeserializeObject<List<Getcatlist>>(contents);
                this.Category.ItemsSource = categories;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Handles a tap on a store tile. The tapped layout's AutomationId is the value passed on
        /// as the first page argument. The casts rely on the template nesting it in an
        /// AbsoluteLayout inside a Frame inside a StackLayout, whose child StackLayouts hold labels
        /// tagged by StyleId.
        /// </summary>
        private async void subimg_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            string stat="";
            string id = CrossDeviceInfo.Current.Id;
            if (layout != null)
            {
                string result = layout.StyleId;
              string  resultn = layout.AutomationId;
                Frame cf = ((AbsoluteLayout)layout.Parent).Parent as Frame;
                StackLayout sl = cf.Parent as StackLayout;
                string regidh = "";
                // Scans every label in the sibling StackLayouts; if several match a prefix, the
                // last one wins.
                foreach (var item in sl.Children)
                {
                    if (item is StackLayout)
                    {
                        foreach (var item2 in ((StackLayout)item).Children)
                        {
                            if (item2 is Label)
                            {
                                string text = ((Label)item2).Text;
                                string styleid = ((Label)item2).StyleId;
                                if (styleid.StartsWith("regid"))
                                {
                                    regidh = text;
                                }
                                if (styleid.StartsWith("reststa"))
                                {
                                    stat = text;
                                }
                            }
                        }
                    }
                }
                var client = new HttpClient(new HttpClientHandler());
                // A status text containing "Closed" opens ClosedItem directly and records no
                // search. Any other text logs the tap as a recent search before opening ItemsNew.
                if (stat.Contains("Closed"))
                {
                    await Navigation.PushAsync(new ClosedItem(resultn, regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(),mcategoryh));
                }
                else
                {
                    try
                    {
                        // Navigation happens only after this request and its JSON parse succeed. A
                        // failure shows the alert and the user stays on this page.
                        string content = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(resultn ?? "") + "&cookid=" + id + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<Valresult> results = JsonConvert.DeserializeObject<List<Valresult>>(content);
                        // ItemsNew receives the label text UserID.Text and a fixed "Rest", whereas
                        // ClosedItem above receives UserIDH and the current filtypeh.
                        await Navigation.PushAsync(new ItemsNew(resultn, regidh, UserID.Text, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }
            }
        }
        /// <summary>
        /// Opens CatRest for the tapped subcategory. The value comes from the layout's
        /// AutomationId, and the user id comes from UserIDH.
        /// </summary>
        private async void subimgcat_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            string id = CrossDeviceInfo.Current.Id;
            if (layout != null)
            {
                string result = layout.StyleId;
                string resultn = layout.AutomationId;
                await Navigation.PushAsync(new CatRest(UserIDH, resultn, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        /// <summary>
        /// PushAsync is not awaited, so the handler returns before the Category page is shown.
        /// </summary>
        private void cat_Clicked(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                string result = button.StyleId;
                string resultn = button.AutomationId;
                Navigation.PushAsync(new Category(resultn, UserID.Text, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
            }
        }

        /// <summary>
        /// An empty UserID label means no user has been resolved yet. A tap before keeplogin
        /// finishes therefore opens LoginPage even for a user who will be found.
        /// </summary>
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (UserID.Text == "" || UserID.Text == null)
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh)); ;
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserID.Text, lath.ToString(), longth.ToString(), mcategoryh)); ;  
            }
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {

        }

        /// <summary>
        /// Loads the store list for the given coordinates, then asks a second endpoint about
        /// availability. The list is bound only when that first RESULT is "Y"; an empty answer or
        /// any other value pushes the NARest page instead.
        /// </summary>
        private  async void getrest(string lat,string tlong)
        {
            filtypeh = "Rest";
           
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                    string contents = await client.GetStringAsync("http://api.example:42143/items/getrestlist?lat=" + lat + "&tlong=" + tlong+ "&mcategory="+ mcategoryh);
                    List<Getrestlistuser> restaurants = JsonConvert.DeserializeObject<List<Getrestlistuser>>(contents);
                    // This request reads the fields lath and longth rather than the arguments.
                    // Every caller passes those same values, so both requests target one point.
                    string contentsclosed = await client.GetStringAsync("http://api.example:42143/items/getrestlistclosed?lat=" + lath.ToString(CultureInfo.InvariantCulture) + "&tlong=" + longth.ToString(CultureInfo.InvariantCulture) + "&mcategory=" + mcategoryh);
                    List<Valresult> valuesclosed = JsonConvert.DeserializeObject<List<Valresult>>(contentsclosed);
                    if (valuesclosed==null || valuesclosed.Count==0)
                    {
                        await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                    }

                    else
                    {
                        if (valuesclosed[0].RESULT == "Y")
                        {
                            this.restlist.ItemsSource = restaurants;
                        }
                        else
                        {
                            await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                        }
                    }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

            Task.WaitAll();
            // These run after success or failure alike, so the spinner is hidden and the content
            // shown even when the request threw.
            loadimg.IsVisible = false;
            dis1.IsVisible = true;
        }

        /// <summary>
        /// Variant loader for open stores. A non-empty list shows the avail panel. An empty list
        /// triggers the availability check, where "Y" or no answer pushes NARest and any other
        /// value shows the notavail panel with a message by category.
        /// </summary>
        private async void getrestcl(string lat, string tlong)
        {
            filtypeh = "Rest";
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                string contents = await client.GetStringAsync("http://api.example:42143/items/getrestlistcl?lat=" + lat + "&tlong=" + tlong + "&mcategory=" + mcategoryh);
                List<Getrestlistuser> restaurants = JsonConvert.DeserializeObject<List<Getrestlistuser>>(contents);
                if (restaurants==null || restaurants.Count==0)
                {
                    string contentsclosed = await client.GetStringAsync("http://api.example:42143/items/getrestlistclosed?lat=" + lath.ToString(CultureInfo.InvariantCulture) + "&tlong=" + longth.ToString(CultureInfo.InvariantCulture) + "&mcategory=" + mcategoryh);
                    List<Valresult> valuesclosed = JsonConvert.DeserializeObject<List<Valresult>>(contentsclosed);
                    if (valuesclosed==null || valuesclosed.Count==0)
                    {
                        await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    else
                    {
                        if (valuesclosed[0].RESULT == "Y")
                        {
                            await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                        }
                        else
                        {
                            avail.IsVisible = false;
                            notavail.IsVisible = true;
                            // "Food" says restaurants; every other main category gets the shops
                            // wording.
                            if (mcategoryh=="Food")
                            {
                                ttype.Text = "Sorry ! Restaurants are not accepting orders at your location;";
                            }
                            else
                            {
                                ttype.Text = "Sorry ! Shops are not accepting orders at your location;";
                            }
                        }
                    }
                
                }
                else
                {
                    avail.IsVisible = true;
                    notavail.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Switches to subcategory mode, reloads the list, and shows Category in place of restlist.
        /// The visibility swap happens even when the request failed, leaving the previous items in
        /// view.
        /// </summary>
        private async void dish_Clicked(object sender, EventArgs e)
        {
            filtypeh = "SubCat";
            try
            {
                var client = new HttpClient(new HttpClientHandler());
                string contents = await client.GetStringAsync("http://api.example:42143/items/getsubcategorylist?mcategory=" + mcategoryh);
                List<Getcatlist> categories = JsonConvert.DeserializeObject<List<Getcatlist>>(contents);
                this.Category.ItemsSource = categories;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
            Category.IsVisible = true;
            restlist.IsVisible = false;
        }

        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selection gives a null offer, and details then stays null while the page is
            // still pushed.
            var offer = e.CurrentSelection?.FirstOrDefault() as getoffimg;
            var details = offer == null ? null : $"{offer.regid}";
            Navigation.PushAsync(new ItemsNew("", details, UserIDH, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
        }

        /// <summary>
        /// Reacts to picking a subcategory. With filtypeh "SubCat" it opens CatRest. With "Rest" it
        /// logs a recent search first, then opens ItemsNew with "0" as the second argument. Any
        /// other mode opens ItemsNew without logging.
        /// </summary>
        private async void Cat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var id = CrossDeviceInfo.Current.Id;
            var subcategory = e.CurrentSelection?.FirstOrDefault() as Getcatlist;
            string details;
            details = subcategory?.cat1;
            // A cleared selection or a null cat1 leaves the handler without navigating.
            if (details==null)
            {
                details = subcategory?.cat1;
            }
            else
            {
                if (filtypeh == "SubCat")
                {
                    await Navigation.PushAsync(new CatRest(UserID.Text, details, lath.ToString(), longth.ToString(), mcategoryh));
                }
                else
                {
                    try
                    {
                        var client = new HttpClient(new HttpClientHandler());
                        if (filtypeh == "Rest")
                        {
                            // The logging result is parsed but not read. Only success matters,
                            // because an exception skips navigation and shows the alert.
                            string content = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?recentsearch=" + Uri.EscapeDataString(details ?? "") + "&cookid=" + id + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            List<Valresult> results = JsonConvert.DeserializeObject<List<Valresult>>(content);
                        }
                        await Navigation.PushAsync(new ItemsNew(details,"0", UserID.Text, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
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

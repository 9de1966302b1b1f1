/*
 * Runs a search page: on opening it loads the subcategory list and this device's recent searches,
 * queries matches as the user types, and sends a chosen result to a restaurant or dish page. The
 * constructor stores the user name, latitude, longitude and main category in properties, and the
 * requests and page navigations reuse them so these values pass unchanged from page to page. Each
 * request is a GET against the same items service, its JSON is deserialized with Newtonsoft, and
 * the result is bound to a view or read. Failures inside the try blocks become an alert rather
 * than an exception. Picking a result first records it as a recent search, then, for restaurants,
 * checks whether the restaurant is open before navigating.
 */
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syrovia.Models;
using Newtonsoft.Json;
namespace Syrovia
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchList : ContentPage
	{
        /// <summary>
        /// User name from the previous page. UserImageButton_Clicked treats an exact empty string
        /// as not logged in, and the recent-search and recentsearchupd requests send it as the
        /// uname value.
        /// </summary>
        public string UserIDH { get; set; }

        /// <summary>
        /// Search type chosen for the current selection, either "Rest" or "SubCat". It is set just
        /// before being sent to recentsearchupd, and the restaurant paths also pass it on to
        /// ItemsNew.
        /// </summary>
        public string filtypeh { get; set; }

        /// <summary>
        /// Latitude as a string, forwarded to the next page. The ToString calls on it elsewhere
        /// return the same string.
        /// </summary>
        public string lath { get; set; }

        /// <summary>
        /// Longitude as a string, forwarded the same way as lath.
        /// </summary>
        public string longth { get; set; }
        /// <summary>
        /// Main category. It filters the subcategory, search and recent-search requests and is
        /// handed to every page this one opens.
        /// </summary>
        public string mcategoryh { get; set; }
        /// <summary>
        /// InitializeComponent must run before the loaders, because they write to named XAML
        /// elements. Both loaders are async void and are not awaited, so the constructor returns
        /// before either request finishes, and their results fill the page later.
        /// </summary>
        public SearchList(string uname,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
           lath = lat;
            longth = longt;
            mcategoryh = mcategory;

            // The two loads are independent and run at the same time. Neither reads what the other
            // sets.
            getrecentsearch();
           GetCat();
        }

     

        /// <summary>
        /// Pushes a fresh MainPage instead of popping this page. Returning true consumes the
        /// hardware back press, so the default pop does not also happen, and each press adds a page
        /// to the stack.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            return true;
        }
     

        /// <summary>
        /// Same navigation as the hardware back button, but awaited.
        /// </summary>
        private async void Button_Clicked_1(System.Object sender, System.EventArgs e)
        {
            await this.Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        /// <summary>
        /// Maps null to an empty string, because Uri.EscapeDataString throws on null. The query
        /// then still carries the key with an empty value. Example: "in Dish" becomes "in%20Dish"
        /// and "a&amp;b" becomes "a%26b", so the value cannot split the query.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value == null ? "" : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Fetches the subcategories of mcategoryh and binds them to the Category view. Each call
        /// creates its own HttpClient.
        /// </summary>
        public async void GetCat()
        {

            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var content = await client.GetStringAsync("http://api.example:42143/items/getsubcategorylist?mcategory=" + EscapeQueryValue(mcategoryh));
                var Catlist = JsonConvert.DeserializeObject<List<Getcatlist>>(content);
                // Assigning ItemsSource replaces any list bound earlier.
                Category.ItemsSource = Catlist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Each non-empty change of the search text hides the category list and the recent-search
        /// panel, then starts a new search. An empty or cleared box leaves the panels and the
        /// results as they are.
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
              Category. IsVisible = false;
                recdet.IsVisible = false;
                // One request starts per text change. Each request sets LV.ItemsSource when it
                // completes.
                getserlist(e.NewTextValue);
              

            }
        
        }

        /// <summary>
        /// Only an exact empty string leads to LoginPage. Any other value, null included, opens
        /// ProfileInfo.
        /// </summary>
        private void UserImageButton_Clicked(object sender, EventArgs e)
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

        /// <summary>
        /// The parameter holds the typed search text, not a user name. It is escaped with
        /// Uri.EscapeDataString directly, which rejects null, but SearchBar_TextChanged only calls
        /// this with non-empty text.
        /// </summary>
        public async void getserlist(string uname)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var content = await client.GetStringAsync("http://api.example:42143/items/getsearchlist?uname=" + Uri.EscapeDataString(uname) + "&mcategory="+ EscapeQueryValue(mcategoryh));
                var ilist = JsonConvert.DeserializeObject<List<Getsearchlist>>(content);
                // Results are Getsearchlist items. LV_SelectionChanged later reads searchtype,
                // uname and refid from them.
                LV.ItemsSource = ilist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }


        /// <summary>
        /// Makes the same subcategory request and Category binding as GetCat.
        /// </summary>
        public async void GetRep()
        {

            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var content = await client.GetStringAsync("http://api.example:42143/items/getsubcategorylist?mcategory=" + EscapeQueryValue(mcategoryh));
                var Catlist = JsonConvert.DeserializeObject<List<Getcatlist>>(content);
                Category.ItemsSource = Catlist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Uses the device ID as the cookid, so recent searches are looked up per device as well as
        /// per user and main category. The XAML holds exactly four fixed rows (search1 to search4),
        /// and the first N rows are shown and filled from the first N list entries. Example: two
        /// entries fill and show rows 1 and 2 and hide rows 3 and 4.
        /// </summary>
        public async void getrecentsearch()
        {
            string cookid = CrossDeviceInfo.Current.Id;
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                var content = await client.GetStringAsync("http://api.example:42143/items/getrecentsearch?cookid=" + EscapeQueryValue(cookid) + "&uname="+ EscapeQueryValue(UserIDH) + "&mcategory="+ EscapeQueryValue(mcategoryh));
                var list = JsonConvert.DeserializeObject<List<Getrecentsearch>>(content);
                // JsonConvert returns null for a JSON "null" body, so null and an empty list are
                // handled alike by hiding every row. A list of more than four entries matches no
                // branch, and the rows keep their XAML state.
                if(list == null || list.Count == 0)
                {
                    search1.IsVisible = false;
                    search2.IsVisible = false;
                    search3.IsVisible = false;
                    search4.IsVisible = false;
                }
                else if (list.Count == 1)
                {
                    search1.IsVisible = true;
                    search2.IsVisible = false;
                    search3.IsVisible = false;
                    search4.IsVisible = false;
                    recentsearch1.Text = list[0].recentsearch;
                    searchtype1.Text = list[0].searchtype;
                    // The id is stored as label text because TapGestureRecognizer_Tapped later
                    // reads the row back from its labels, matching them by the StyleId prefixes
                    // recentsearch, searchtype and regid.
                    regid1.Text = list[0].regid.ToString();
                
                }
                else if (list.Count == 2)
                {
                    search1.IsVisible = true;
                    search2.IsVisible = true;
                    search3.IsVisible = false;
                    search4.IsVisible = false;
                    recentsearch1.Text = list[0].recentsearch;
                    searchtype1.Text = list[0].searchtype;
                    regid1.Text = list[0].regid.ToString();
                    recentsearch2.Text = list[1].recentsearch;
                    searchtype2.Text = list[1].searchtype;
                    regid2.Text = list[1].regid.ToString();
                }
                else if (list.Count == 3)
                {
                    search1.IsVisible = true;
                    search2.IsVisible = true;
                    search3.IsVisible = true;
                    search4.IsVisible = false;
                    recentsearch1.Text = list[0].recentsearch;
                    searchtype1.Text = list[0].searchtype;
                    regid1.Text = list[0].regid.ToString();
                    recentsearch2.Text = list[1].recentsearch;
                    searchtype2.Text = list[1].searchtype;
                    regid2.Text = list[1].regid.ToString();
                    recentsearch3.Text = list[2].recentsearch;
                    searchtype3.Text = list[2].searchtype;
                    regid3.Text = list[2].regid.ToString();
                }
                else if (list.Count == 4)
                {
                    search1.IsVisible = true;
                    search2.IsVisible = true;
                    search3.IsVisible = true;
                    search4.IsVisible = true;
                    recentsearch1.Text = list[0].recentsearch;
                    searchtype1.Text = list[0].searchtype;
                    regid1.Text = list[0].regid.ToString();
                    recentsearch2.Text = list[1].recentsearch;
                    searchtype2.Text = list[1].searchtype;
                    regid2.Text = list[1].regid.ToString();
                    recentsearch3.Text = list[2].recentsearch;
                    searchtype3.Text = list[2].searchtype;
                    regid3.Text = list[2].regid.ToString();
                    recentsearch4.Text = list[3].recentsearch;
                    searchtype4.Text = list[3].searchtype;
                    regid4.Text = list[3].regid.ToString();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Expects the sender to be a StackLayout whose AutomationId holds the registration id; any
        /// other sender does nothing. It walks the StackLayouts beside the sender under the same
        /// parent, finds labels whose StyleId starts with "searchtype", and acts on the texts "in
        /// Restaurant" and "in Dish". The text recorded as the search comes from searchitlist.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            StackLayout sl = sender as StackLayout;
            string seritem = searchitlist.Text;
           string cookid = CrossDeviceInfo.Current.Id;
            if (sl != null)
            {
              
                string refid = sl.AutomationId;
                // If the parent is not a StackLayout, sl1 is null. The loop below then throws
                // inside the try, and the exception is shown as an alert.
                StackLayout sl1 = sl.Parent as StackLayout;

                HttpClient client = new HttpClient(new HttpClientHandler());
                try
                {
                    foreach (View v in sl1.Children)
                    {

                        if (v is StackLayout)
                        {
                            StackLayout sl2 = v as StackLayout;
                            foreach (View v1 in sl2.Children)
                            {
                                if (v1 is Label)
                                {
                                    Label label = v1 as Label;
                                    string text = label.Text;
                                    if (label.StyleId.StartsWith("searchtype"))
                                    {
                                        // The search is recorded before the open check, so a
                                        // closed restaurant is still saved as a recent search.
                                        if (text == "in Restaurant")
                                        {
                                            filtypeh = "Rest";
                                      
                                            var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refid) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(seritem) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH) + "&mcategory=" + EscapeQueryValue(mcategoryh));
                                            var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);
                                            var content = await client.GetStringAsync("http://api.example:42143/items/restopen?regid=" + EscapeQueryValue(refid));
                                            var open = JsonConvert.DeserializeObject<List<Valresult>>(content);

                                                // If restopen returns an empty list, open[0] throws.
                                                // The catch shows that as an alert and no navigation
                                                // happens.
                                                if (open[0].RESULT == "Closed")
                                                {
                                                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                                                // When the restaurant is closed, the user is told
                                                // and returned to a new MainPage rather than left on
                                                // this page.
                                                await this.Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                                            }
                                               else
                                                {
                                                // The restaurant name passed to ItemsNew is empty
                                                // here. LV_SelectionChanged passes the selected
                                                // item's name in the same position.
                                                await this.Navigation.PushAsync(new ItemsNew("",refid, UserIDH, "Rest",lath.ToString(),longth.ToString(), mcategoryh));
                                            }
                                      
                                       





                                        }
                                            // This is a separate if, not else-if, and the loop
                                            // continues after a match. Every matching label in the
                                            // walked layouts is handled in turn.
                                            if (text == "in Dish")
                                            {
                                            filtypeh = "SubCat";

                                            var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refid) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(seritem) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH) + "&mcategory=" + EscapeQueryValue(mcategoryh));
                                            var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);
                                            // Opens the dish results for the current search-box
                                            // text rather than for the label text.
                                            await this.Navigation.PushAsync(new ItemRest(UserIDH, searchitlist.Text, lath.ToString(), longth.ToString(), mcategoryh));

                                        }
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

        /// <summary>
        /// The tapped StackLayout's AutomationId is used as the category id for CatRest. A sender
        /// that is not a StackLayout does nothing.
        /// </summary>
        private async void subimgcat_Clicked(object sender, EventArgs e)
        {
            StackLayout sl = sender as StackLayout;
            string cookid = CrossDeviceInfo.Current.Id;
            if (sl != null)
            {
                string cat = sl.AutomationId;
                
            await this.Navigation.PushAsync(new CatRest(UserIDH, cat, lath.ToString(), longth.ToString(), mcategoryh));

            }
         
        }

        /// <summary>
        /// An empty selection, as when a selection is cleared, returns at once. Otherwise the first
        /// selected Getsearchlist supplies the type, the display name recorded as the search, and
        /// the registration id.
        /// </summary>
        private async void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)

        {
            if (e.CurrentSelection.Count == 0) return;
            var searchtype = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.searchtype;
            var details = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.uname;
            var refidh = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.refid.ToString();
            
          HttpClient client = new HttpClient(new HttpClientHandler());
            string cookid = CrossDeviceInfo.Current.Id;

            try
            {
                // The match ignores case and looks for a substring. Example: "in Restaurant"
                // becomes "IN RESTAURANT", which contains "REST" and takes the restaurant path,
                // while "in Dish" falls to SubCat. A selection that is not a Getsearchlist leaves
                // searchtype null, and the resulting exception is caught and shown.
                if (searchtype.ToUpper().Contains("REST"))
                {
                    filtypeh = "Rest";
                    var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refidh) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(details) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH) + "&mcategory=" + EscapeQueryValue(mcategoryh));
                    var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);
   
                    var content = await client.GetStringAsync("http://api.example:42143/items/restopen?regid=" + EscapeQueryValue(refidh));
                    var open = JsonConvert.DeserializeObject<List<Valresult>>(content);
                    // Same open check as in ImageButton_Clicked. An empty response list throws,
                    // and the catch shows it as an alert.
                    if (open[0].RESULT == "Closed")
                    {
                        await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                        await this.Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                    }
                    else
                    {
                        // The selected item's name and id, plus "Rest", open the restaurant's
                        // items.
                        await this.Navigation.PushAsync(new ItemsNew(details, refidh, UserIDH,filtypeh,lath,longth, mcategoryh));
                    }
        
          
                }
                else
                {
                    filtypeh = "SubCat";

                    var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refidh) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(details) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH) + "&mcategory=" + EscapeQueryValue(mcategoryh));
                    var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);
                    // The dish path uses the search-box text, not the selected item's name, as the
                    // term for ItemRest.
                    await this.Navigation.PushAsync(new ItemRest(UserIDH, searchitlist.Text, lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
           

        }

        /// <summary>
        /// Handles a tap on a recent-search row. It rebuilds the row's values from its labels,
        /// matched by StyleId prefix as getrecentsearch filled them, and any label that is absent
        /// leaves its value as an empty string. The label walk runs outside the try, so an error
        /// there is not caught by the alert handler below.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            StackLayout sl = sender as StackLayout;
            string searchtype = "";
            string details = "";
            string refidh = "";
            foreach(View v1 in sl.Children)
            {

                if (v1 is Label)
                {
                    Label label = v1 as Label;
                    string text = label.Text;
                    string stype1 = label.StyleId;
                    if (stype1.StartsWith("recentsearch"))
                    {
                        details = text;
                    }
                        if (stype1.StartsWith("searchtype"))
                    {
                     searchtype = text;
                    }
                        if (stype1.StartsWith("regid"))
                    {
                        
                        refidh = text;
                    }
                }
            }
            HttpClient client = new HttpClient(new HttpClientHandler());
            string cookid = CrossDeviceInfo.Current.Id;

            try
            {
                // Same case-insensitive "REST" test as in LV_SelectionChanged, applied to the
                // stored search type text.
                if (searchtype.ToUpper().Contains("REST"))
                {
                    filtypeh = "Rest";
                    var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refidh) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(details) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH));
                    var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);

                    var content = await client.GetStringAsync("http://api.example:42143/items/restopen?regid=" + EscapeQueryValue(refidh));
                    var open = JsonConvert.DeserializeObject<List<Valresult>>(content);
                    // An empty restopen response throws here and is shown by the catch.
                    if (open[0].RESULT == "Closed")
                    {
                        await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                        await this.Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                    }
                    else
                    {
                        await this.Navigation.PushAsync(new ItemsNew(details,refidh, UserIDH,filtypeh,lath,longth, mcategoryh));
                    }




                }
                else
                {
                    filtypeh = "SubCat";

                    var content1 = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EscapeQueryValue(refidh) + "&searchtype=" + EscapeQueryValue(filtypeh) + "&recentsearch=" + EscapeQueryValue(details) + "&cookid=" + EscapeQueryValue(cookid) + "&uname=" + EscapeQueryValue(UserIDH));
                    var result = JsonConvert.DeserializeObject<List<Valresult>>(content1);
                    // The recent search's own text is used as the dish search term, because this
                    // row has no search-box text tied to it.
                    await this.Navigation.PushAsync(new ItemRest(UserIDH, details, lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }


        }

    }
}

/*
 * Runs a search page that loads browse lists, shows the recent searches for this device and user,
 * and runs a live search as text is typed, all from one HTTP service with JSON replies. Each tap
 * handler reads its ids and labels from the tapped view or the selected result. Most then log the
 * choice through the recentsearchupd endpoint, and shop choices ask restopen whether the shop is
 * open before a new page is pushed. The user id, coordinates and category set by the constructor
 * are read by every handler and passed to each page pushed. filtypeh holds the search type of the
 * tap being handled.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAll : ContentPage
    {
        /// <summary>
        /// User id sent as uname on the logging calls and passed to every page pushed;
        /// UserImageButton_Clicked treats the empty string as not signed in.
        /// </summary>
        public string UserIDH
        {
            get; set;
        }

        /// <summary>
        /// Search type for the tap being handled: set just before each logging call, sent as its
        /// searchtype and, on shop paths, passed to ItemsNew. Values written here are "inshops",
        /// "Rest", "SubCat" and "Subcat", kept as they stand.
        /// </summary>
        public string filtypeh
        {
            get; set;
        }
        /// <summary>
        /// Latitude kept as text and passed on to each page pushed; the handlers call ToString on
        /// it, so it must not be null when they run.
        /// </summary>
        public string lath
        {
            get; set;
        }
        /// <summary>
        /// Longitude, handled the same way as lath.
        /// </summary>
        public string longth
        {
            get; set;
        }
        /// <summary>
        /// Main category sent to the recent-search query and passed to most pages pushed.
        /// </summary>
        public string mcategoryh
        {
            get; set;
        }
        /// <summary>
        /// Chains to the parameterless constructor before the loaders run, since the loaders write
        /// to the page's named views. Each loader is async void, so it returns at its first await:
        /// the constructor ends before any reply arrives, and the lists fill in whatever order the
        /// replies come back.
        /// </summary>
        public SearchAll(string uname, string lat, string longt, string mcategory) : this()
        {
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // Runs after the four fields are set because it reads UserIDH and mcategoryh when it
            // builds its query.
            getrecentsearch();
            getfood();
            getmeat();
            getstores();
        }
        /// <summary>
        /// Pushes Menutypes instead of popping this page. Returning true tells Xamarin.Forms the
        /// press is handled, so the default back step does not also run. The push is not awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));

            return true;
        }
        /// <summary>
        /// Does the same as the back button, opening Menutypes with the page's current user,
        /// coordinates and category.
        /// </summary>
        async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));

        }
        /// <summary>
        /// Fetches the subcategory list for "food" and binds it to the food list. A network error,
        /// a non-success status (GetStringAsync throws on one) or JSON that does not parse lands in
        /// the catch and shows an alert. A reply of JSON null leaves ItemsSource null.
        /// </summary>
        public async void getfood()
        {
            try
            {
                var client = new HttpClient();
                var stream = await client.GetStringAsync("http://shopapi.example:42143/items/getsubcategorylistall?mcategory=food");
                var list = JsonConvert.DeserializeObject<List<Getcatlist>>(stream);
                food.ItemsSource = list;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Same flow as getfood with category "meat", bound to the meat list.
        /// </summary>
        public async void getmeat()
        {
            try
            {
                var client = new HttpClient();
                var stream = await client.GetStringAsync("http://shopapi.example:42143/items/getsubcategorylistall?mcategory=meat");
                var list = JsonConvert.DeserializeObject<List<Getcatlist>>(stream);
                meat.ItemsSource = list;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Same flow as getfood, asking for the "general store" category and binding the result to
        /// the stores list.
        /// </summary>
        public async void getstores()
        {
            try
            {
                var client = new HttpClient();
                string  cat = "general store";
                var stream = await client.GetStringAsync("http://shopapi.example:42143/items/getsubcategorylistall?mcategory="+cat);
                var list = JsonConvert.DeserializeObject<List<Getcatlist>>(stream);
                stores.ItemsSource = list;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Any non-empty text hides the five browse sections and starts a search. Clearing the box
        /// does neither, and no code in this class sets those sections visible again. Each change
        /// starts its own request, so whichever reply finishes last sets the results.
        /// </summary>
        void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                food.IsVisible = false;
                meat.IsVisible = false;
                stores.IsVisible = false;
                recdet.IsVisible = false;popgrocery.IsVisible = false;
                getserlist(e.NewTextValue);
            }
        }

        /// <summary>
        /// Only the exact empty string counts as signed out and opens LoginPage. Any other value,
        /// null included, opens ProfileInfo.
        /// </summary>
        void UserImageButton_Clicked(object sender, EventArgs e)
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
        /// Turns any value into one escaped query value. Convert.ToString gives "" for null, so
        /// null sends an empty value. Example: "a b&amp;c" becomes "a%20b%26c", so an &amp; in the
        /// text cannot start a new parameter. Taking object lets the numeric refid values pass
        /// through as well.
        /// </summary>
        private static string QueryValue(object value)
        {
            return Uri.EscapeDataString(Convert.ToString(value) ?? "");
        }

        /// <summary>
        /// Sends the typed text, escaped and with null treated as empty, as the uname parameter of
        /// the search endpoint, and binds the reply to LV.
        /// </summary>
        public async void getserlist(string uname)
        {
            try
            {
                var client = new HttpClient();

                var stream = await client.GetStringAsync("http://shopapi.example:42143/items/getsearchlistall?uname=" + Uri.EscapeDataString(uname ?? ""));
                var list = JsonConvert.DeserializeObject<List<Getsearchlist>>(stream);
                LV.ItemsSource = list;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Asks for the recent searches of this device id, user and category, then fills up to four
        /// fixed slots. Each slot has a text label, a type label and an id label.
        /// TapGestureRecognizer_Tapped later reads those labels back, so the id is stored as text.
        /// </summary>
        public async void getrecentsearch()
        {
            string cookid = CrossDeviceInfo.Current.Id;
            try
            {
                var client = new HttpClient();
                var stream = await client.GetStringAsync("http://shopapi.example:42143/items/getrecentsearch?cookid="+QueryValue(cookid)+"&uname="+QueryValue(UserIDH)+"&mcategory="+QueryValue(mcategoryh));
                var list = JsonConvert.DeserializeObject<List<Getrecentsearch>>(stream);

                // Null or empty hides all four slots. For 1 to 4 entries the first N slots are
                // shown and filled and the rest hidden; for example two entries show search1 and
                // search2 and hide search3 and search4.
                if(list==null||list.Count==0)
                {
                    search1.IsVisible = false;
                    search2.IsVisible = false;
                    search3.IsVisible = false;
                    search4.IsVisible = false;
                }
                else if (list.Count==1)
                {
                    search1.IsVisible = true;
                    search2.IsVisible = false;
                    search3.IsVisible = false;
                    search4.IsVisible = false;
                    recentsearch1.Text = list[0].recentsearch;
                    searchtype1.Text = list[0].searchtype;
                    regid1.Text = list[0].regid.ToString();
                
                }
                else if(list.Count == 2)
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
                else if(list.Count == 3)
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
                else if(list.Count == 4)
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
        /// Opens the page that fits the selected result's searchtype. The category and dish
        /// branches open Items for the result's refid, and "Sub Category" opens ItemRest with the
        /// search bar text. Only "inshops" logs the search and checks opening. A searchtype
        /// matching none of the four strings does nothing.
        /// </summary>
        async void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(e.CurrentSelection!=null && e.CurrentSelection.Count > 0)
            {
                var item = (Getsearchlist)e.CurrentSelection[0];
                if(item.searchtype== "Item by Category")
                {
                    await Navigation.PushAsync(new Items("", item.refid.ToString(), UserIDH, "Item by Subcat", lath.ToString(), longth.ToString(), item.mcategory));

                }
                else if(item.searchtype == "Sub Category")
                {
                    await Navigation.PushAsync(new ItemRest(UserIDH, searchdet.Text, lath.ToString(), longth.ToString(), item.mcategory));

                }
                else if (item.searchtype == "in Dish")
                {

                    await Navigation.PushAsync(new Items("", item.refid.ToString(), UserIDH, "Item by Subcat", lath.ToString(), longth.ToString(), item.mcategory));

                }
                else if (item.searchtype == "inshops")
                {
                    // Logs this path as "inshops", while LVS_SelectionChanged logs the same kind
                    // of result as "Rest". The value also goes on to ItemsNew.
                    filtypeh = "inshops";
                    var cookid = CrossDeviceInfo.Current.Id;

                    try
                    {
                        var client = new HttpClient();
                        // The logging call is awaited before the open check, so if it fails the
                        // catch shows an alert and neither the check nor any navigation happens.
                        var streamtype = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid="+QueryValue(item.refid)+"&searchtype="+QueryValue(filtypeh)+"&recentsearch="+QueryValue(item.uname)+"&cookid="+QueryValue(cookid)+"&uname="+QueryValue(UserIDH));
                        var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                        var streamshopopen = await client.GetStringAsync("http://shopapi.example:42143/items/restopen?regid="+QueryValue(item.refid)) ;
                        var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                        // Only the exact text "Closed" in the first element counts as closed and
                        // sends the user to MainPage after the alert. Any other RESULT opens the
                        // shop's items.
                        if (listshopopen[0].RESULT=="Closed")
                        {
                            await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");

                            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));

                        }
                        else
                        {
                            await Navigation.PushAsync(new ItemsNew("", item.refid.ToString(), UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
            }
        }
        /// <summary>
        /// Handles a tap on a result tile. The sender is expected to be a StackLayout whose
        /// AutomationId holds the record id. The labels are read from a child StackLayout with
        /// StyleId "dishdet" and matched by StyleId prefix, so "searchname1" counts as searchname;
        /// when several labels match, the last one wins. A sender that is not a StackLayout does
        /// nothing.
        /// </summary>
        async void ImageButton_Clicked(object sender, EventArgs e)
        {
            var buttonitem = sender as StackLayout;
            string seritem = "";
            string navcond = "";
            string cookid = CrossDeviceInfo.Current.Id;
            string mcategoryhn = "";
            if (buttonitem != null)
            {

                var buttonitemId = buttonitem.AutomationId;

               
                // A single client serves the logging call and the open check of whichever branch
                // runs.
                var client = new HttpClient();

                foreach (View child in buttonitem.Children)
                {
                    if (child is StackLayout && ((StackLayout)child).StyleId == "dishdet")
                    {
                        foreach (View labels in ((StackLayout)child).Children)
                        {
                            if (labels is Label)
                            {
                                var label1 = (Label)labels;
                                var label1text = label1.Text;
                                var label1Id = label1.StyleId;

                                if (label1Id.StartsWith("searchname"))
                                {
                                    seritem = label1text;

                                }
                                if (label1Id.StartsWith("mcategory"))
                                {
                                    mcategoryhn = label1text;

                                }

                                if (label1Id.StartsWith("searchtype"))
                                {
                                    navcond = label1text;

                                }

                            }
                        }
                    }
                }
                // "in Restaurant" logs as "Rest", then checks opening. A navcond other than this
                // or "in Dish" takes neither branch, so the tap does nothing.
                if (navcond == "in Restaurant")
                {
                    filtypeh = "Rest";

                    try
                    {
                        // Logs the tile's id and name under the device id and user before the open
                        // check; a failure here skips everything after it in the branch.
                        var streamtype = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(buttonitemId) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(seritem) + "&cookid=" + QueryValue(cookid) + "&uname=" + QueryValue(UserIDH));
                        var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                        var streamshopopen = await client.GetStringAsync("http://shopapi.example:42143/items/restopen?regid=" + QueryValue(buttonitemId));
                        var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                        if (listshopopen[0].RESULT == "Closed")
                        {
                            await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");

                            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));

                        }
                        else
                        {
                            await Navigation.PushAsync(new ItemsNew("", buttonitemId.ToString(), UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }
                // Dish tiles log as "SubCat" and open ItemRest with the search bar text and the
                // category read from the tile, not the page's category.
                if (navcond == "in Dish")
                {
                    filtypeh = "SubCat";

                    try
                    {
                        var streamtype = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(buttonitemId) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(seritem) + "&cookid=" + QueryValue(cookid) + "&uname=" + QueryValue(UserIDH));
                        var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                        await Navigation.PushAsync(new ItemRest(UserIDH, searchdet.Text, lath.ToString(), longth.ToString(), mcategoryhn));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }

            }
        }
        /// <summary>
        /// Opens CatRest for a subcategory tile, passing the tile's AutomationId as the id. The
        /// category comes from a "mcattype" label among the tile's siblings, so the sender's parent
        /// must be a StackLayout. If no such label exists, an empty category is passed.
        /// </summary>
        async void subimgcat_Clicked(object sender, EventArgs e)
        {
            var buttonitem = sender as StackLayout;
            if (buttonitem != null)
            {

                var buttonitemId = buttonitem.AutomationId;
                string mcattype = "";


                foreach (View child in (buttonitem.Parent as StackLayout).Children)
                {

                    if (child is Label)
                    {
                        var label1 = (Label)child;
                        var label1Id = label1.StyleId;
                        var label1text = label1.Text;

                        if (label1Id.StartsWith("mcattype"))
                        {
                            mcattype = label1text;

                        }



                    }
                }
  

                await Navigation.PushAsync(new CatRest(UserIDH, buttonitemId.ToString(), lath.ToString(), longth.ToString(),mcattype));


            }
        }
        /// <summary>
        /// Same routing as LV_SelectionChanged, but every branch logs the search first. Because
        /// navigation comes after the awaited logging call inside the try, a failed log means no
        /// page opens. Here "Sub Category" and "in Dish" log as "SubCat", "Item by Category" as
        /// "Subcat", and "inshops" as "Rest".
        /// </summary>
        async void LVS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection != null && e.CurrentSelection.Count > 0)
            {
                var item = (Getsearchlist)e.CurrentSelection[0];
                if (item.searchtype == "Item by Category")
                {
                    filtypeh = "Subcat";
                    var cookiddata = CrossDeviceInfo.Current.Id;

                    try
                    {
                        var client = new HttpClient();
                        var streamtype1 = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(item.refid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(item.uname) + "&cookid=" + QueryValue(cookiddata) + "&uname=" + QueryValue(UserIDH));
                        var listtype1 = JsonConvert.DeserializeObject<List<Valresult>>(streamtype1);

                        await Navigation.PushAsync(new Items("", item.refid.ToString(), UserIDH, "Item by Subcat", lath.ToString(), longth.ToString(), item.mcategory));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
                else if (item.searchtype == "Sub Category")
                {
                    filtypeh = "SubCat";
                    var cookiddata = CrossDeviceInfo.Current.Id;

                    try
                    {
                        var client = new HttpClient();
                        var streamtype1 = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(item.refid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(item.uname) + "&cookid=" + QueryValue(cookiddata) + "&uname=" + QueryValue(UserIDH));
                        var listtype1 = JsonConvert.DeserializeObject<List<Valresult>>(streamtype1);

                        await Navigation.PushAsync(new ItemRest(UserIDH, searchdet.Text, lath.ToString(), longth.ToString(), item.mcategory));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
                else if (item.searchtype == "in Dish")
                {
                    filtypeh = "SubCat";
                    var cookiddata = CrossDeviceInfo.Current.Id;

                    try
                    {
                        var client = new HttpClient();
                        var streamtype1 = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(item.refid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(item.uname) + "&cookid=" + QueryValue(cookiddata) + "&uname=" + QueryValue(UserIDH));
                        var listtype1 = JsonConvert.DeserializeObject<List<Valresult>>(streamtype1);

                        await Navigation.PushAsync(new Items("", item.refid.ToString(), UserIDH, "Item by Subcat", lath.ToString(), longth.ToString(), item.mcategory));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
                else if (item.searchtype == "inshops")
                {
                    // Logs shop results as "Rest", the same value the restaurant branches of the
                    // other handlers use, then runs the open check.
                    filtypeh = "Rest";
                    var cookiddata = CrossDeviceInfo.Current.Id;

                    try
                    {
                        var client = new HttpClient();
                        var streamtype1 = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(item.refid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(item.uname) + "&cookid=" + QueryValue(cookiddata) + "&uname=" + QueryValue(UserIDH));
                        var listtype1 = JsonConvert.DeserializeObject<List<Valresult>>(streamtype1);

                        var streamshopopen = await client.GetStringAsync("http://shopapi.example:42143/items/restopen?regid=" + QueryValue(item.refid));
                        var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                        // The same exact "Closed" test on the first element as the other shop
                        // paths.
                        if (listshopopen[0].RESULT == "Closed")
                        {
                            await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");

                            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));

                        }
                        else
                        {
                            await Navigation.PushAsync(new ItemsNew("", item.refid.ToString(), UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                        }
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }

                }
            }
        }

        /// <summary>
        /// Handles a tap on one of the four recent-search slots by reading back the labels
        /// getrecentsearch filled: recentsearch gives the text, searchtype chooses the route and
        /// regid gives the id. The labels must be direct children of the tapped StackLayout. Their
        /// values are sent back to recentsearchupd, so the list stays current.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var buttonitem = sender as StackLayout;
            string seritem = "";
            string navcond = "";

            string refidh = "";

            // A sender that is not a StackLayout gives null here, so this loop needs the tapped
            // view to be a StackLayout.
            foreach (View child in buttonitem.Children)
            {

                if (child is Label)
                {
                    var label1 = (Label)child;
                    var label1Id = label1.StyleId;
                    var label1text = label1.Text;

                    if (label1Id.StartsWith("recentsearch"))
                    {
                        seritem = label1text;

                    }
                  
                    if (label1Id.StartsWith("searchtype"))
                    {
                        navcond = label1text;

                    }
                    if (label1Id.StartsWith("regid"))
                    {
                        refidh = label1text;

                    }



                }

            }
            

            // Created outside the try, so the client is ready for both branches below.
            var client = new HttpClient();
            string cookid = CrossDeviceInfo.Current.Id;

            try
            {
                // The match ignores case and looks for a substring: "Rest", stored by the handlers
                // above, becomes "REST" and matches, as does "in Restaurant". "SubCat" or
                // "inshops" do not match and take the else branch.
                if (navcond.ToUpper().Contains("REST"))
                {
                    filtypeh = "Rest";
                    var streamtype = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(refidh) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(seritem) + "&cookid=" + QueryValue(cookid) + "&uname=" + QueryValue(UserIDH));
                    var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                    var streamshopopen = await client.GetStringAsync("http://shopapi.example:42143/items/restopen?regid=" + QueryValue(refidh));
                    var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                    if (listshopopen[0].RESULT == "Closed")
                    {
                        await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");

                        await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));

                    }
                    else
                    {
                        // Unlike the other ItemsNew calls, this one passes the recent-search text
                        // as the first argument. The coordinates go in as they are, which gives
                        // the same value as calling ToString on them.
                        await Navigation.PushAsync(new ItemsNew(seritem, refidh.ToString(), UserIDH, filtypeh, lath, longth, mcategoryh));
                    }

                }
                else
                {
                    // Every non-restaurant type is logged as "SubCat" and opens ItemRest.
                    filtypeh = "SubCat";
                    var streamtype = await client.GetStringAsync("http://shopapi.example:42143/items/recentsearchupd?regid=" + QueryValue(refidh) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(seritem) + "&cookid=" + QueryValue(cookid) + "&uname=" + QueryValue(UserIDH));
                    var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                    // Passes the stored recent-search text instead of the search bar text that the
                    // other ItemRest calls use.
                    await Navigation.PushAsync(new ItemRest(UserIDH, seritem, lath, longth, mcategoryh));

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }
    }

}

/*
 * Shows a searchable list of items for one registration id, fetched from a remote items service. A
 * signed-in user can add items to a cart and raise or lower their quantities, and a cart summary
 * bar is kept in step. The constructor stores the navigation context (registration id, user,
 * coordinates, category) in properties and then loads the list and the summary; every later
 * request reads those properties. Click handlers find the tapped item's code, name and price by
 * walking up the visual tree to its Grid and reading Labels by StyleId prefix, then call the
 * service with query-string GET requests. Most handlers finish by reloading the list or calling
 * getcartsum, so on-screen quantities and totals follow the server.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestSearch : ContentPage
    {
        /// <summary>
        /// User name given to the constructor. Add_Clicked treats null or empty as not signed in
        /// and opens the login page. Requests send it URL-escaped, with null sent as an empty
        /// value.
        /// </summary>
        public string UserIDH { get; set; }
        /// <summary>
        /// Registration id of the listing being browsed. It is sent as subcat when fetching items
        /// and as refid when adding to the cart. The add paths compare it with the regid label to
        /// tell whether the cart belongs to another registration.
        /// </summary>
        public string regidh { get; set; }
        public string subcath { get; set; }
        public string filttypeh { get; set; }
        /// <summary>
        /// Coordinates that are only passed on to the pages this one opens: ItemsNew, LoginPage,
        /// Cart and a new RestSearch.
        /// </summary>
        public string lath { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Category passed to later pages and sent as mcategory when getcartsum asks for the
        /// summary.
        /// </summary>
        public string mcategoryh { get; set; }
        /// <summary>
        /// Copy of the last item list the service returned. SearchBar_TextChanged filters this
        /// copy, so typing never starts a request. GetRep and the add paths replace it when they
        /// store a freshly fetched list.
        /// </summary>
        List<Getitemlistid> listOfTableItems = new List<Getitemlistid>();
        public RestSearch(string regid,string uname,string lat,string longt, string mcategory)
        {
            // Builds the named views from XAML. It must run first because the loads below write to
            // itemsview, the regid label and the summary frames.
            InitializeComponent();
            regidh = regid;
            UserIDH = uname;
            lath = lat;
            longth = longt;
            filttypeh = "Rest";
            mcategoryh = mcategory;
            // Both loads are async void, so the constructor does not wait for them. Each response
            // fills the page whenever it arrives, in either order, and the list is empty until
            // then.
            GetRep("Rest");
            getcartsum();
        }
        /// <summary>
        /// Fetches the items for regidh with the given filter type and user, turns the JSON array
        /// into Getitemlistid objects, then caches and shows them. Any failure, such as a network
        /// error, a non-success status or bad JSON, shows the exception message and leaves the
        /// current list as it was.
        /// </summary>
        public async void GetRep(string filttype)
        {
            HttpClient cl = new HttpClient(new HttpClientHandler());
            try
            {
                // Only the user name is URL-escaped. regidh and filttype are appended exactly as
                // given.
                var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=" + filttype + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data);
                // Cached for local search and also bound directly, so a later search rebinds the
                // view to an ObservableCollection copy of this list.
                listOfTableItems = items;
                itemsview.ItemsSource = items;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so the page is not popped.
        /// Instead a new ItemsNew page with the same context is pushed, without awaiting.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new ItemsNew("", regidh, UserIDH, "Rest",lath,longth, mcategoryh)); 
            return true;
        }

        /// <summary>
        /// Same navigation as the back button, but awaited.
        /// </summary>
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ItemsNew("", regidh, UserIDH, "Rest", lath, longth, mcategoryh));
        }

        /// <summary>
        /// Filters the cached list by item name, ignoring case, on every keystroke. It always
        /// builds a new ObservableCollection, so listOfTableItems itself is never changed. Example:
        /// typing "PaN" keeps an item named "Paneer Tikka", because both strings are lower-cased to
        /// "pan" and "paneer tikka" before Contains runs.
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the search box (null or empty text) shows every cached item again.
            if (string.IsNullOrEmpty(e.NewTextValue) || e.NewTextValue == "")
            {
                itemsview.ItemsSource = new ObservableCollection<Getitemlistid>(listOfTableItems);
            }
            else
            {
                // Both sides use invariant lower-casing, so the match does not depend on case or
                // on the device culture.
                IEnumerable<Getitemlistid> items = listOfTableItems.Where(x => x.itemcodeName.ToLowerInvariant().Contains(e.NewTextValue.ToLowerInvariant()));
                itemsview.ItemsSource = new ObservableCollection<Getitemlistid>(items);
            }
        }
        /// <summary>
        /// Raises one item's quantity by one. The sender is the tapped StackLayout inside the
        /// quantity control. The method climbs a fixed chain of parents (StackLayout, Frame,
        /// StackLayout, two AbsoluteLayouts, Frame, StackLayout) to reach the item's Grid, so any
        /// change to that XAML nesting breaks these casts. It then asks the service whether the
        /// item has customized variants. Only when it has none does it bump the Quantity label,
        /// send the new quantity and total to the cart and refresh the summary.
        /// </summary>
        private async void inc_Clicked(object sender, EventArgs e)
        {
            var Btn = sender as StackLayout;
            // Overwritten with the new label value. If no Quantity label is found it stays 1, and
            // the cart line is updated to quantity 1.
            int inccount = 1;
            String rate = "";
            // The quantity row. Its Quantity label is changed after the service check.
            StackLayout parentlay = Btn.Parent as StackLayout;
            Frame pl = parentlay.Parent as Frame;
            StackLayout gpl = pl.Parent as StackLayout;
            Xamarin.Forms.Grid stdetail = ((((gpl.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Xamarin.Forms.Grid;
            string ItemCodeh = "";
            string ItemNameh = "";

            // Scans the Grid's direct children for StackLayouts whose StyleId starts with itemdet
            // and reads their Labels by StyleId prefix: ItemCode, ItemName and pricehid. If
            // several labels share a prefix, the last one wins. A value that is not found stays
            // empty.
            foreach (View grdvw in stdetail.Children)
            {
                if (grdvw is StackLayout)
                {
                    if (((StackLayout)grdvw).StyleId.StartsWith("itemdet"))
                    {
                        foreach (View strlytchld1 in ((StackLayout)grdvw).Children)
                        {
                            if (strlytchld1 is Label)
                            {
                                string txt = ((Label)strlytchld1).Text;
                                string styleid = ((Label)strlytchld1).StyleId;

                                if (styleid.StartsWith("ItemCode"))
                                {
                                    ItemCodeh = txt;
                                }
                                if (styleid.StartsWith("ItemName"))

                                {
                                    ItemNameh = txt;
                                }
                                if (styleid.StartsWith("pricehid"))
                                {
                                    rate = txt.Replace("₹", "");
                                }
                            }
                        }
                    }
                }
            }

            HttpClient cl = new HttpClient(new HttpClientHandler());
            try
            {
                // Asks for customized variants of this item within regidh. A non-empty answer
                // means the item has options, and this handler then changes nothing.
                var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh);
                var itcustcount = JsonConvert.DeserializeObject<List<Getitemlist>>(data);
                // The quantity is changed here only for plain items, meaning the service returned
                // null or an empty list.
                if (itcustcount == null || itcustcount.Count <= 0)
                {
                    foreach (View child in parentlay.Children)
                    {
                        if (child is Label)
                        {
                            string txt = ((Label)child).Text;
                            // Only the label whose StyleId starts with Quantity is changed; other
                            // labels in the row are left as they are.
                            if (((Label)child).StyleId.StartsWith("Quantity"))
                            {
                                // Parses the label text as the current quantity; text that is not
                                // a number throws and ends in the failure alert. Example: "2"
                                // becomes 3 in both the label and inccount.
                                int inccount1 = Convert.ToInt32(txt);
                                ((Label)child).Text = (inccount1 + 1).ToString();
                                inccount = inccount1 + 1;
                            }
                        }
                    }
                    string itval = "";
                    // Line total is rate times the new quantity, e.g. 120 × 3 gives "360",
                    // formatted with the current culture.
                    itval = (Convert.ToDouble(rate) * (Convert.ToDouble(inccount))).ToString();
                    // Passes the item code as cartid too, so the update targets the cart line
                    // keyed by this item.
                    addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, inccount.ToString(), rate, itval, ItemCodeh);
                    getcartsum();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Lowers one item's quantity. It reaches the item Grid by the same parent chain as
        /// inc_Clicked, reads code, name and price the same way, and likewise acts only for items
        /// without customized variants. Above one, it lowers the Quantity label and sends the new
        /// quantity and total. At one, it shows the item's Add button again instead of a zero,
        /// sends the change through updcartdetst and refreshes the summary.
        /// </summary>
        private async void desc_Clicked(object sender, EventArgs e)
        {
            var Btn = sender as StackLayout;
            // Stays 1 when the label is at 1, and that is the quantity the remove branch sends.
            int desccount = 1;
            String rate = "";
            StackLayout parentlay = Btn.Parent as StackLayout;
            Frame pl = parentlay.Parent as Frame;
            // Kept because the remove branch toggles the but1 and but2 Frames among this layout's
            // children.
            StackLayout gpl = pl.Parent as StackLayout;
            Xamarin.Forms.Grid stdetail = ((((gpl.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Xamarin.Forms.Grid;

            string ItemCodeh = "";
            string ItemNameh = "";


            foreach (View grdvw in stdetail.Children)
            {
                if (grdvw is StackLayout)
                {
                    if (((StackLayout)grdvw).StyleId.StartsWith("itemdet"))
                    {
                        foreach (View strlytchld1 in ((StackLayout)grdvw).Children)
                        {
                            if (strlytchld1 is Label)
                            {
                                string txt = ((Label)strlytchld1).Text;
                                string styleid = ((Label)strlytchld1).StyleId;

                                if (styleid.StartsWith("ItemCode"))
                                {
                                    ItemCodeh = txt;
                                }
                                if (styleid.StartsWith("ItemName"))

                                {
                                    ItemNameh = txt;
                                }
                                if (styleid.StartsWith("pricehid"))
                                {
                                    rate = txt.Replace("₹", "");
                                }
                            }
                        }
                    }
                }
            }
            HttpClient cl = new HttpClient(new HttpClientHandler());
            try
            {
                // Same variant check as inc_Clicked; items with variants are left unchanged.
                var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh);
                var itcustcount = JsonConvert.DeserializeObject<List<Getitemlist>>(data);
                if (itcustcount == null || itcustcount.Count <= 0)
                {
                    foreach (View child in parentlay.Children)
                    {
                        if (child is Label)
                        {
                            string txt = ((Label)child).Text;
                            if (((Label)child).StyleId.StartsWith("Quantity"))
                            {
                                int deccount1 = Convert.ToInt32(txt);
                                // Example: label 3 gives 2, which is shown and sent with a total
                                // of rate × 2. Label 1 gives 0, which takes the else branch, so
                                // the label never shows zero.
                                if ((deccount1 - 1) > 0)
                                {
                                    ((Label)child).Text = (deccount1 - 1).ToString();
                                    desccount = deccount1 - 1;
                                    string itval = "";
                                    itval = (Convert.ToDouble(rate) * (Convert.ToDouble(desccount))).ToString();
                                    // Same cart-line update as inc_Clicked, keyed by the item
                                    // code.
                                    addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, desccount.ToString(), rate, itval, ItemCodeh);
                                    getcartsum();
                                }
                                else
                                {
                                    // Shows the Frame whose StyleId starts with but1 and hides the
                                    // but2 Frame holding the quantity control. This is the reverse
                                    // of the swap in Add_Clicked.
                                    foreach (View cnt in gpl.Children)
                                    {
                                        if (cnt is Frame)
                                        {
                                            string id = ((Frame)cnt).StyleId;
                                            if (id.StartsWith("but1"))
                                            {
                                                ((Frame)cnt).IsVisible = true;
                                            }
                                            if (id.StartsWith("but2"))
                                            {
                                                ((Frame)cnt).IsVisible = false;
                                            }
                                        }
                                    }


                                    string itval = "";
                                    itval = (Convert.ToDouble(rate) * (Convert.ToDouble(desccount))).ToString();
                                    // Sends the user, desccount and item code to updcartdetst. The
                                    // Valresult list it returns is parsed but not read, so only a
                                    // request or parse failure changes what the user sees.
                                    var data1 = await cl.GetStringAsync("http://shop-api.example:42143/items/updcartdetst?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&quantity=" + desccount.ToString() + "&id=" + ItemCodeh);
                                    JsonConvert.DeserializeObject<List<Valresult>>(data1);

                                    // Refreshes the summary so the count and frames follow the
                                    // changed line.
                                    getcartsum();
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

        /// <summary>
        /// Adds one unit of an item to the cart. Without a user name it opens the login page
        /// instead. Otherwise it reads code, name, price and discount from the item Grid and swaps
        /// the Add button for a quantity control showing 1. It then picks a path from the regid
        /// label, which getcartsum fills with the cart's registration id. Empty means there is no
        /// cart, so the item is added. Equal to regidh means the same registration, so it is added.
        /// Any other value means the cart belongs elsewhere, and the user must confirm replacing
        /// it.
        /// </summary>
        private async void Add_Clicked(object sender, EventArgs e)
        {
            var Btn = sender as Frame;
            // lath and longth are converted with ToString below, so on this path they must not be
            // null.
            if (UserIDH == "" || UserIDH  == null)
            {
                await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else {
                // Only a Frame sender goes on; any other sender does nothing.
                if (Btn != null)
                {
                    StackLayout parentlay = Btn.Parent as StackLayout;
                    // The Add Frame sits one level above the quantity buttons. The chain therefore
                    // starts at its StackLayout and passes two AbsoluteLayouts, a Frame and a
                    // StackLayout to reach the Grid.
                    Xamarin.Forms.Grid stdetail = ((((parentlay.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Xamarin.Forms.Grid;
                    string rate = "";
                    string ItemCodeh = "";
                    string ItemNameh = "";
                    string discounth = "";

                    foreach (View grdvw in stdetail.Children)
                    {
                        if (grdvw is StackLayout)
                        {
                            if (((StackLayout)grdvw).StyleId.StartsWith("itemdet"))
                            {
                                foreach (View strlytchld1 in ((StackLayout)grdvw).Children)
                                {
                                    if (strlytchld1 is Label)
                                    {
                                        string txt = ((Label)strlytchld1).Text;
                                        string styleid = ((Label)strlytchld1).StyleId;

                                        if (styleid.StartsWith("ItemCode"))
                                        {
                                            ItemCodeh = txt;
                                        }
                                        if (styleid.StartsWith("ItemName"))

                                        {
                                            ItemNameh = txt;
                                        }

                                        if (styleid.StartsWith("pricehid"))
                                        {
                                            rate = txt.Replace("₹", "");
                                        }
                                        // The discount is read only in this handler and is sent as
                                        // itemdiscount on the add request.
                                        if (styleid.StartsWith("discounthid"))
                                        {
                                            discounth = txt.Replace("₹", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Hidden before any request, so the quantity control appears while the request
                    // is running. The No answer below restores it.
                    Btn.IsVisible = false;
                    HttpClient cl = new HttpClient(new HttpClientHandler());

                    // Hides but1 and shows but2. Inside but2 it shows the itqty StackLayout and
                    // sets its Quantity label to 1, matching the quantity=1 the add request sends.
                    foreach (View cnt in parentlay.Children)
                    {
                        if (cnt is Frame)
                        {
                            string id = ((Frame)cnt).StyleId;
                            if (id.StartsWith("but1"))
                            {
                                ((Frame)cnt).IsVisible = false;
                            }
                            if (id.StartsWith("but2"))
                            {
                                ((Frame)cnt).IsVisible = true;
                                foreach (Element qtyst in ((Frame)cnt).Children)
                                {
                                    if (qtyst is StackLayout)
                                    {
                                        if (((StackLayout)qtyst).StyleId.StartsWith("itqty"))
                                        {
                                            ((StackLayout)qtyst).IsVisible = true;
                                            foreach (View qty in ((StackLayout)qtyst).Children)
                                            {
                                                if (qty is Label)
                                                {
                                                    if (((Label)qty).StyleId.StartsWith("Quantity"))
                                                    {
                                                        ((Label)qty).Text = "1";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Empty for plain items and sent as they are in the add request.
                    String customizeditemcodeh = "";
                    String customizeditemnameh = "";
                    String customizeditemvalueh = "";


                    try
                    {
                        // An empty or null label means getcartsum found no items, so there is no
                        // cart to compare against.
                        if (this.regid.Text != "" && this.regid.Text != null)
                        {
                            // A different id means the cart holds items from another registration,
                            // so the user is asked first.
                            if (regidh != this.regid.Text)
                            {
                                var answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                                if (answer == true)
                                {

                                    // On Yes the steps run in order, each awaited: addtocartrep
                                    // for this user, then this item's add, then the list reload,
                                    // then the summary read. The add therefore reaches the service
                                    // only after addtocartrep has returned.
                                    var data3 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                    JsonConvert.DeserializeObject<List<Valresult>>(data3);


                                    var data5 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                                    JsonConvert.DeserializeObject<List<Valresult>>(data5);

                                    var data4 = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                    var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data4);
                                    itemsview.ItemsSource = items;

                                    // Reads the summary directly instead of through getcartsum.
                                    // Unlike getcartsum, it sends no mcategory and also sets the
                                    // bar height to 60.
                                    var data6 = await cl.GetStringAsync("http://shop-api.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                    var cartsum = JsonConvert.DeserializeObject<List<Getordcartsum>>(data6);
                                    // Each summary row writes the same controls, so when there are
                                    // several rows the last one decides what is shown.
                                    for (int j = 0; j < cartsum.Count; j++)
                                    {
                                        var citem = cartsum[j];
                                        if (Convert.ToInt32(citem.noofitems) > 0)
                                        {
                                            this.regid.Text = citem.regid;

                                            botframe.IsVisible = true;
                                            cartitem.Text = citem.noofitems;
                                            // The text becomes " Items added" only for more than
                                            // one item; at exactly one, itemsadd keeps whatever
                                            // text it had.
                                            if (Convert.ToInt32(citem.noofitems) > 1)
                                            {
                                                itemsadd.Text = " Items added";
                                            }
                                            resturent.Text = citem.resturent;
                                            botframe.HeightRequest = 60;
                                        }
                                        else
                                        {
                                            botframe.IsVisible = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // On No, restores the Add button and hides the quantity
                                    // control shown earlier, leaving the cart unchanged.
                                    Btn.IsVisible = true;
                                    foreach (View cnt in parentlay.Children)
                                    {
                                        if (cnt is Frame && ((Frame)cnt).StyleId.StartsWith("but2"))
                                        {
                                            ((Frame)cnt).IsVisible = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same registration: adds with quantity 1 and itemvalue equal to
                                // the rate, since one unit costs the rate.
                                var data5 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                                JsonConvert.DeserializeObject<List<Valresult>>(data5);
                                var data4 = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data4);
                                // Stored so search filters the list that now reflects the added
                                // item.
                                listOfTableItems = items;
                                itemsview.ItemsSource = items;
                                getcartsum();
                            }
                        }

                        else
                        {
                            // Empty cart: the same add, reload and summary refresh as the
                            // same-registration path, with no prompt.
                            var data5 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                            JsonConvert.DeserializeObject<List<Valresult>>(data5);
                            var data4 = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data4);
                            listOfTableItems = items;
                            itemsview.ItemsSource = items;
                            getcartsum();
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
        /// Adds an item using a quantity, rate, value and discount supplied by the caller. It
        /// follows the same three-way choice on the regid label as Add_Clicked. Unlike Add_Clicked
        /// it changes no buttons, and only its replace path updates the summary controls. The
        /// request always sends UserIDH as the user.
        /// </summary>
        public async void addtocart(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string itemdiscount)
        {
            HttpClient cl = new HttpClient(new HttpClientHandler());
            String customizeditemcodeh = "";
            String customizeditemnameh = "";
            String customizeditemvalueh = "";

            try
            {
                if (this.regid.Text != "" && this.regid.Text != null)
                {
                    if (regidh != this.regid.Text)
                    {


                        var answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                        // Answering No leaves both the cart and the list unchanged.
                        if (answer == true)
                        {

                            var data3 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            JsonConvert.DeserializeObject<List<Valresult>>(data3);


                            var data5 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount);
                            JsonConvert.DeserializeObject<List<Valresult>>(data5);

                            var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data);
                            itemsview.ItemsSource = items;

                            var data4 = await cl.GetStringAsync("http://shop-api.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            var cartsum = JsonConvert.DeserializeObject<List<Getordcartsum>>(data4);
                            // As in Add_Clicked, every summary row writes the same controls, and a
                            // zero count hides the bar.
                            for (int i = 0; i < cartsum.Count; i++)
                            {
                                var citem = cartsum[i];
                                if (Convert.ToInt32(citem.noofitems) > 0)
                                {
                                    this.regid.Text = citem.regid;

                                    botframe.IsVisible = true;
                                    cartitem.Text = citem.noofitems;
                                    if (Convert.ToInt32(citem.noofitems) > 1)
                                    {
                                        itemsadd.Text = " Items added";
                                    }
                                    resturent.Text = citem.resturent;
                                    botframe.HeightRequest = 60;
                                }
                                else
                                {
                                    botframe.IsVisible = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same registration: adds the item, then reloads and caches the list. The
                        // summary bar is not refreshed on this path.
                        var data11 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount);
                        JsonConvert.DeserializeObject<List<Valresult>>(data11);

                        var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data);
                        listOfTableItems = items;
                        itemsview.ItemsSource = items;

                    }
                }
                else
                {
                    // Empty cart: the same add and reload with no prompt.
                    var data11 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount);
                    JsonConvert.DeserializeObject<List<Valresult>>(data11);

                    var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                    var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data);
                    listOfTableItems = items;
                    itemsview.ItemsSource = items;

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends one cart-line update (item, quantity, rate, value and cart id for UserIDH) to
        /// addtocartordupd. The parsed result is not read, and any failure shows an alert.
        /// inc_Clicked and desc_Clicked call it with the item code as cartid.
        /// </summary>
        public async void addtocartordupd(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string cartid)
        {
            HttpClient cl = new HttpClient(new HttpClientHandler());
            String customizeditemcodeh = "";
            String customizeditemnameh = "";
            String customizeditemvalueh = "";
            try
            {
                var data3 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartordupd?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&customizeditemvalue=" + customizeditemvalueh + "&cartid=" + cartid);
                JsonConvert.DeserializeObject<List<Valresult>>(data3);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Loads the user's cart summary for mcategoryh and drives the summary controls. For a row
        /// with a positive item count, it shows both frames, the count and the registration name,
        /// and writes the row's regid into the regid label. A zero count hides both frames. An
        /// empty list changes nothing, and a noofitems that is not a number throws into the alert.
        /// </summary>
        public async void getcartsum()
        {

            HttpClient cl = new HttpClient(new HttpClientHandler());

            try
            {
                var data = await cl.GetStringAsync("http://shop-api.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") +"&mcategory="+mcategoryh);
                var cartsum = JsonConvert.DeserializeObject<List<Getordcartsum>>(data);
                for (int i = 0; i < cartsum.Count; i++)
                {
                    var citem = cartsum[i];
                    if (Convert.ToInt32(citem.noofitems) > 0)
                    {
                        // This label is the state shared with the add methods, which compare it
                        // with regidh to see which registration the cart belongs to.
                        this.regid.Text = citem.regid;
                        cotsumframe.IsVisible = true;
                        botframe.IsVisible = true;
                        cartitem.Text = citem.noofitems;
                        // More than one item switches the caption to the plural text; for exactly
                        // one it is left as it was.
                        if (Convert.ToInt32(citem.noofitems) > 1)
                        {
                            itemsadd.Text = " Items added";
                        }
                        resturent.Text = citem.resturent;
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
        /// Opens the cart page with the current context; the push is not awaited.
        /// </summary>
        void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
        }

        /// <summary>
        /// Pushes a new RestSearch with the same arguments, whose constructor reloads the list and
        /// summary from the service.
        /// </summary>
        private async void showmore_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RestSearch(regidh, UserIDH, lath, longth, mcategoryh));

        }

        /// <summary>
        /// After the user confirms, calls addtocartrep for this user, then reloads and caches the
        /// item list. It then hides both summary frames directly, without asking the service for a
        /// new summary.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            HttpClient cl = new HttpClient(new HttpClientHandler());
            try
            {
                var answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                if (answer == true)
                {

                    var data3 = await cl.GetStringAsync("http://shop-api.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                    JsonConvert.DeserializeObject<List<Valresult>>(data3);
                    var data4 = await cl.GetStringAsync("http://shop-api.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                    var items = JsonConvert.DeserializeObject<List<Getitemlistid>>(data4);
                    listOfTableItems = items;
                    itemsview.ItemsSource = items;
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

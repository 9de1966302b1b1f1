/*
 * Shows one region's item catalogue and lets a user add items to a server-side cart and change
 * their quantities. The constructor stores the region, user, location and category values, then
 * starts separate loads for the category strip, the shop header and the item list, plus the cart
 * summary when a user name is present. Category taps reload the item list, while the Add, increase
 * and decrease handlers climb from the tapped view to the item row's Grid to read its code, name
 * and price labels before sending cart requests. After a cart change, the server cart totals are
 * read again, through getcartsum or an inline copy of it, and the bottom cart bar is shown or
 * hidden from them. The regid label holds the region of the current cart, and Add compares it with
 * this page's region before it adds anything.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsNew : ContentPage
    {

        ViewCell lastCell;
        /// <summary>
        /// Constructor arguments are kept here so later request URLs and the pages pushed from this
        /// one can use them. A null or empty UserIDH means no user name, which Add handles by
        /// opening LoginPage.
        /// </summary>
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string subcath { get; set; }
        public string filttypeh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        /// <summary>
        /// Replaced by the latest list from items/getitemcat each time the item list is loaded.
        /// </summary>
        List<Getitemlistid> listOfTableItems = new List<Getitemlistid>();
        public int offcnt { get; set; }
        public int nextbooklen { get; set; }
        /// <summary>
        /// The handlers below read the named views, so InitializeComponent must run before any of
        /// them. The three loads are async void calls that are not awaited, so each runs until its
        /// first await and they finish in any order.
        /// </summary>
        public ItemsNew(string subcat, string regid, string uname, string filttype, string lat, string longt, string mcategory)
        {
            regidh = regid;
            UserIDH = uname;
            subcath = subcat;
            lath = lat;
            longth = longt;
            filttypeh = filttype;
            mcategoryh = mcategory;
            InitializeComponent();
            // Templates are assigned before any ItemsSource is set, so rows that arrive from the
            // requests are built with them.
            Category.ItemTemplate = CreateCategoryItemTemplate();
            itemsview.ItemTemplate = new DataTemplate(LoadDataTemplate);
            getcat();
            getrestdet();
            getitems();
            // The cart summary is requested only for a non-empty user name. A null or empty name
            // hides the bottom bar instead.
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
        /// Opens MainPage with the same user, location and category values this page received.
        /// </summary>
        async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// Fills the shop header from the first record of items/getreginfouser. An empty result
        /// makes obj[0] throw, and the catch shows the message in an alert.
        /// </summary>
        async void getrestdet()
        {
            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                // The region and coordinates are appended as they are, without escaping.
                var value = await client.GetStringAsync(urlget + "items/getreginfouser?regid=" + regidh + "&lat="+lath+"&longt="+longth);
                List<Getreginfouser> obj = JsonConvert.DeserializeObject<List<Getreginfouser>>(value);
                restname.Text = obj[0].entityname;
                rating.Text = obj[0].rating.ToString();
                // Drops the label prefix from the distance text, so "Distance - 2.5 km" becomes
                // "2.5 km".
                distance.Text = obj[0].dist.Replace("Distance - ","");
                delchgs.Text = obj[0].delchgs;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Loads the category list for the region and binds it to the category strip. A failed
        /// request or a parse error is shown as an alert.
        /// </summary>
        public async void getcat()
        {
            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                var value = await client.GetStringAsync(urlget + "items/getcustcat?regid=" + regidh);
                List<Getcustcat> obj = JsonConvert.DeserializeObject<List<Getcustcat>>(value);
                Category.ItemsSource = obj;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Handles a tap on a category cell. Only a StackLayout sender does anything, and the
        /// request and its item list replace the current one.
        /// </summary>
        async void subimgcat_Clicked(object sender, EventArgs e)
        {
            var tapped = sender as StackLayout;
            if (tapped != null)
            {
                var selectedidh = tapped.StyleId;
                // The category name comes from AutomationId, which the cell template sets on the
                // tapped StackLayout.
                var itemh = tapped.AutomationId;
                // Storing the category in selcat lets getitems and Add reload the list for the
                // same category later.
                selcat.Text = itemh;
                var client = new HttpClient(new HttpClientHandler());
                string urlget = "http://shop.example:42143/";
                try
                {
                    // Only the user name goes through Uri.EscapeDataString, with null turned into
                    // an empty string. The category goes into the query as it is.
                    var value = await client.GetStringAsync(urlget + "items/getitemcat?regid=" + regidh + "&cat=" + itemh + "&uname="+ Uri.EscapeDataString(UserIDH ?? ""));
                    List<Getitemlistid> obj = JsonConvert.DeserializeObject<List<Getitemlistid>>(value);
                    listOfTableItems = obj;
                    itemsview.ItemsSource = obj;
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Loads the item list for the category currently shown in selcat. Only after a successful
        /// load does it hide the loading image and show dis1, so on failure the loading image stays
        /// visible next to the alert.
        /// </summary>
        public async void getitems()
        {
            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                var value = await client.GetStringAsync(urlget + "items/getitemcat?regid=" + regidh + "&cat=" + selcat.Text + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                List<Getitemlistid> obj = JsonConvert.DeserializeObject<List<Getitemlistid>>(value);
                listOfTableItems = obj;
                itemsview.ItemsSource = obj;
                Task.WaitAll();
                loadimg.IsVisible = false;
                dis1.IsVisible = true;

            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Raises an item's quantity by one. It reads the item's details from the row, asks the
        /// server whether the item has customizations, and only when none are returned updates the
        /// quantity label and the cart.
        /// </summary>
        async void inc_Clicked(object sender, EventArgs e)
        {
            var tapped = sender as StackLayout;
            int newquantity = 1;
            string rate = "";
            string ItemCodeh = "";
            string ItemNameh = "";
            var par = tapped.Parent as StackLayout;
            // The casts expect a fixed layout above the tapped StackLayout: StackLayout, Frame,
            // StackLayout, two AbsoluteLayouts, Frame, StackLayout, then the row Grid. Any other
            // layout throws InvalidCastException before the try block is reached.
            var parentStackLayout = (StackLayout)((Frame)((StackLayout)tapped.Parent).Parent).Parent;
            var parentGrid = (Grid)((StackLayout)((Frame)((AbsoluteLayout)((AbsoluteLayout)parentStackLayout.Parent).Parent).Parent).Parent).Parent;
            // Scans the Grid's StackLayouts whose StyleId starts with "itemdet" and reads their
            // Labels by StyleId prefix. When several labels match, the last one wins, and a null
            // StyleId would throw on StartsWith.
            foreach (var child in parentGrid.Children)
            {
                if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("itemdet"))
                {
                    var stack = (StackLayout)child;
                    foreach (var itm in stack.Children)
                    {
                        if (itm is Label)
                        {
                            var label = (Label)itm;
                            var text = label.Text;
                            var ids = label.StyleId;
                            if (ids.StartsWith("ItemCode"))
                            {
                                ItemCodeh = text;
                            }
                            if (ids.StartsWith("ItemName"))
                            {
                                ItemNameh = text;
                            }
                            if (ids.StartsWith("pricehid"))
                            {
                                // Removes the rupee sign so the price can be parsed, turning
                                // "₹120" into "120".
                                rate = text.Replace("₹", "");
                            }

                        }
                    }
                }
            }
            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                var cust = await client.GetStringAsync(urlget + "items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh);
                List<Getitemlist> objcust = JsonConvert.DeserializeObject<List<Getitemlist>>(cust);
                // An item with customizations is left unchanged, so its quantity label and the
                // cart stay as they were.
                if (objcust == null || objcust.Count==0)
                {
                    foreach (var child in par.Children)
                    {
                        if (child is Label)
                        {
                            var text = ((Label)child).Text;
                            var ids = ((Label)child).StyleId;
                            if (ids.StartsWith("Quantity"))
                            {
                                // The label text must be an integer. For example "2" becomes "3",
                                // and newquantity becomes 3.
                                int quantity = Convert.ToInt32(text);
                                ((Label)child).Text = (quantity + 1).ToString();
                                newquantity = quantity + 1;
                            }
                        }
                    }

                    // The amount is the rate times the new quantity, parsed with the current
                    // culture: rate "120" at quantity 3 gives "360".
                    string amount = (Convert.ToDouble(rate) * Convert.ToDouble(newquantity)).ToString();
                    // The item code is passed twice. The cart is written first, and only then are
                    // the totals reread.
                    await addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, newquantity.ToString(), rate, amount, ItemCodeh);
                    getcartsum(UserIDH);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Reads the cart totals for the user and main category and updates the bottom bar. Each
        /// returned row is applied in order, so with several rows the last row decides whether the
        /// bar is visible, and an empty list changes nothing.
        /// </summary>
        public async void getcartsum(string uname)
        {
            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                var value = await client.GetStringAsync(urlget + "items/getordcartsum?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh);
                List<Getordcartsum> obj = JsonConvert.DeserializeObject<List<Getordcartsum>>(value);
                for (int i = 0; i < obj.Count; i++)
                {
                    var item = obj[i];
                    // noofitems is parsed as an integer. A positive count shows the summary and
                    // records the cart's region in regid, which Add checks later.
                    if (Convert.ToInt32(item.noofitems) > 0)
                    {
                        regid.Text = item.regid;
                        cotsumframe.IsVisible = true;
                        botframe.IsVisible = true;
                        cartitem.Text = item.noofitems;
                        // The "Items added" text is set only for counts above one. A count of one
                        // leaves itemsadd as it was.
                        if (Convert.ToInt32(item.noofitems) > 1)
                        {
                            itemsadd.Text = " Items added";
                        }
                        resturent.Text = item.resturent;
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
        /// Lowers an item's quantity by one. It uses the same row lookup and customization check as
        /// inc_Clicked. Above one, it writes the lower quantity to the cart. At one, it swaps the
        /// row's buttons back to the Add state and sends items/updcartdetst instead.
        /// </summary>
        async void desc_Clicked(object sender, EventArgs e)
        {
            var tapped = sender as StackLayout;
            int newquantity = 1;
            string rate = "";
            string ItemCodeh = "";
            string ItemNameh = "";
            var par = tapped.Parent as StackLayout;
            var par1 = par.Parent as Frame;
            var parentStackLayout = (StackLayout)par1.Parent;
            // The same parent-cast chain as inc_Clicked, split into steps. par1 must be a Frame,
            // and otherwise the later cast throws.
            var parentGrid = (Grid)((StackLayout)((Frame)((AbsoluteLayout)((AbsoluteLayout)parentStackLayout.Parent).Parent).Parent).Parent).Parent;
            foreach (var child in parentGrid.Children)
            {
                if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("itemdet"))
                {
                    var stack = (StackLayout)child;
                    foreach (var itm in stack.Children)
                    {
                        if (itm is Label)
                        {
                            var label = (Label)itm;
                            var text = label.Text;
                            var ids = label.StyleId;
                            if (ids.StartsWith("ItemCode"))
                            {
                                ItemCodeh = text;
                            }
                            if (ids.StartsWith("ItemName"))
                            {
                                ItemNameh = text;
                            }
                            if (ids.StartsWith("pricehid"))
                            {
                                rate = text.Replace("₹", "");
                            }
                        }
                    }
                }
            }

            var client = new HttpClient(new HttpClientHandler());
            string urlget = "http://shop.example:42143/";
            try
            {
                var cust = await client.GetStringAsync(urlget + "items/getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh);
                List<Getitemlist> objcust = JsonConvert.DeserializeObject<List<Getitemlist>>(cust);
                if (objcust == null || objcust.Count == 0)
                {
                    foreach (var child in par.Children)
                    {
                        if (child is Label)
                        {
                            var text = ((Label)child).Text;
                            var ids = ((Label)child).StyleId;
                            if (ids.StartsWith("Quantity"))
                            {
                                int quantity = Convert.ToInt32(text);
                                // Only a result that stays positive updates the label: "3" becomes
                                // "2", with amount rate × 2.
                                if (quantity - 1 > 0)
                                {
                                    ((Label)child).Text = (quantity - 1).ToString();
                                    newquantity = quantity - 1;
                                    string amount = (Convert.ToDouble(rate) * Convert.ToDouble(newquantity)).ToString();
                                    await addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, newquantity.ToString(), rate, amount, ItemCodeh);
                                    getcartsum(UserIDH);
                                }
                                else
                                {
                                    // but1 and but2 are sibling Frames under parentStackLayout.
                                    // Showing but1 and hiding but2 brings back the Add button for
                                    // this row.
                                    foreach (var layout1 in parentStackLayout.Children)
                                    {
                                        if (layout1 is Frame)
                                        {
                                            var frameid = ((Frame)layout1).StyleId;
                                            if (frameid.StartsWith("but1"))
                                            {
                                                ((Frame)layout1).IsVisible = true;
                                            }

                                            if (frameid.StartsWith("but2"))
                                            {
                                                ((Frame)layout1).IsVisible = false;
                                            }
                                        }
                                    }

                                    string amount = (Convert.ToDouble(rate) * Convert.ToDouble(newquantity)).ToString();
                                    // newquantity still has its starting value of 1 here, so the
                                    // request carries quantity=1 together with the item code as
                                    // id.
                                    var itemdeldata = client.GetStringAsync(urlget + "items/updcartdetst?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&quantity=" + newquantity + "&id=" + ItemCodeh);
                                    List<Valresult> updinfo = JsonConvert.DeserializeObject<List<Valresult>>(await itemdeldata);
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

        /// <summary>
        /// Adds the tapped item to the cart at quantity 1. Without a user name it opens LoginPage
        /// instead. Otherwise it swaps the row's Add frame for the quantity frame, then either adds
        /// directly or, when the cart belongs to another region, asks before replacing it.
        /// </summary>
        async void Add_Clicked(object sender, EventArgs e)
        {
            var fr = sender as Frame;
            
            if (UserIDH == "" || UserIDH == null)
            {
                // lath and longth are converted with ToString, so both must be non-null here.
                await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else if (fr != null)
            {
                // Setting the category to "ALL" makes the reload after adding return every item,
                // not just the selected category.
                selcat.Text = "ALL";
                var selectedidh = fr.AutomationId;
                var parent = fr.Parent as StackLayout;
                // Here the sender Frame's parent plays the role that parentStackLayout plays in
                // the quantity handlers, and the Grid is reached through the same five casts.
                var parentGrid = (Grid)((StackLayout)((Frame)((AbsoluteLayout)((AbsoluteLayout)parent.Parent).Parent).Parent).Parent).Parent;
                string rate = "";
                string ItemCodeh = "";
                string ItemNameh = "";
                string discounth = "";
                foreach (var child in parentGrid.Children)
                {
                    if (child is StackLayout && ((StackLayout)child).StyleId.StartsWith("itemdet"))
                    {
                        var stack = (StackLayout)child;
                        foreach (var itm in stack.Children)
                        {
                            if (itm is Label)
                            {
                                var label = (Label)itm;
                                var text = label.Text;
                                var ids = label.StyleId;
                                if (ids.StartsWith("ItemCode"))
                                {
                                    ItemCodeh = text;
                                }
                                if (ids.StartsWith("ItemName"))
                                {
                                    ItemNameh = text;
                                }
                                if (ids.StartsWith("pricehid"))
                                {
                                    rate = text.Replace("₹", "");
                                }
                                // Only Add reads the discount label. Its rupee sign is removed as
                                // well, and the value is sent as itemdiscount.
                                if (ids.StartsWith("discounthid"))
                                {
                                    discounth = text.Replace("₹", "");
                                }

                            }
                        }
                    }
                }

                // The UI is switched before any request is sent. The "No" branch later restores
                // it, but a failed request leaves it switched.
                fr.IsVisible = false;
                HttpClient client = new HttpClient();
                foreach (var layout in parent.Children)
                {

                    if (layout is Frame)
                    {
                        var frameid = ((Frame)layout).StyleId;
                        if (frameid.StartsWith("but1"))
                        {
                            ((Frame)layout).IsVisible = false;
                        }

                        if (frameid.StartsWith("but2"))
                        {
                            
                            ((Frame)layout).IsVisible = true;
                            foreach (var layout1 in ((Frame)layout).Children)
                            {
                                if (layout1 is StackLayout)
                                {
                                    var stackid = ((StackLayout)layout1).StyleId;
                                    // The quantity stack is shown and reset to "1" only when the
                                    // row's item code equals the tapped frame's AutomationId.
                                    if (stackid.StartsWith("itqty") && ItemCodeh == selectedidh)
                                    {
                                        ((StackLayout)layout1).IsVisible = true;
                                        foreach (var child in ((StackLayout)layout1).Children)
                                        {
                                            if (child is Label)
                                            {
                                                var text = ((Label)child).Text;
                                                var ids = ((Label)child).StyleId;
                                                if (ids.StartsWith("Quantity"))
                                                {
                                                    ((Label)child).Text = "1";
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // The customization values stay empty in every add request built here.
                string customizeditemcodeh = "";
                string customizeditemnameh = "";
                string customizeditemvalueh = "";
                try
                {
                    // An empty or null regid label means getcartsum found no items, so the item is
                    // added without a region check.
                    if (regid.Text != "" && regid.Text != null)
                    {
                        // A cart from a different region cannot simply be extended, so the user is
                        // asked whether to replace it.
                        if (regidh != regid.Text)
                        {

                            bool answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                            if (answer != false)
                            {
                                string urlget = "http://shop.example:42143/";
                                // The cart is cleared with addtocartrep first, and only then is
                                // the new item added. The order matters because the add has to
                                // land in the emptied cart.
                                var value1 = await client.GetStringAsync(urlget + "items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                List<Valresult> addcartrep = JsonConvert.DeserializeObject<List<Valresult>>(value1);
                                // The item name and user name are escaped. The code, region, rate
                                // and discount are appended as they are, and the quantity and item
                                // value are fixed at 1 and the rate.
                                var value = await client.GetStringAsync(urlget + "items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")+ "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                                List<Valresult> addcartItems = JsonConvert.DeserializeObject<List<Valresult>>(value);

                                // This branch updates ItemsSource but not listOfTableItems.
                                var value2 = await client.GetStringAsync(urlget + "items/getitemcat?regid=" + regidh + "&cat=" + selcat.Text + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                                List<Getitemlistid> obj = JsonConvert.DeserializeObject<List<Getitemlistid>>(value2);
                                itemsview.ItemsSource = obj;
                                var value3 = await client.GetStringAsync(urlget + "items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory="+ mcategoryh);
                                List<Getordcartsum> cartsum = JsonConvert.DeserializeObject<List<Getordcartsum>>(value3);
                                // An inline copy of getcartsum that does not touch cotsumframe and
                                // also sets the bar height to 60.
                                for (int i = 0; i < cartsum.Count; i++)
                                {
                                    var item = cartsum[i];
                                    if (Convert.ToInt32(item.noofitems) > 0)
                                    {
                                        regid.Text = item.regid;
                                        botframe.IsVisible = true;
                                        cartitem.Text = item.noofitems;
                                        if (Convert.ToInt32(item.noofitems) > 1)
                                        {
                                            itemsadd.Text= " Items added";
                                        }
                                        resturent.Text = item.resturent;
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
                                // The answer was No, so the Add frame is shown again and every
                                // but2 frame in the row is hidden, which undoes the earlier
                                // switch.
                                fr.IsVisible = true;
                                foreach (var layout in parent.Children)
                                {
                                    if (layout is Frame && ((Frame)layout).StyleId.StartsWith("but2"))
                                    {
                                        ((Frame)layout).IsVisible = false;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Same region as the current cart: add the item, reload the list for
                            // "ALL", then refresh the totals through getcartsum.
                            string urlget = "http://shop.example:42143/";
                            var value = await client.GetStringAsync(urlget + "items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                            List<Valresult> addcartItems = JsonConvert.DeserializeObject<List<Valresult>>(value);
                            var value2 = await client.GetStringAsync(urlget + "items/getitemcat?regid=" + regidh + "&cat=" + selcat.Text + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                            List<Getitemlistid> obj = JsonConvert.DeserializeObject<List<Getitemlistid>>(value2);

                            listOfTableItems = obj;
                            itemsview.ItemsSource = obj;
                            Task.WaitAll();
                            getcartsum(UserIDH);
                        }
                    }
                    else
                    {
                        // No current cart region: the same add, reload and total refresh as the
                        // same-region case.
                        string urlget = "http://shop.example:42143/";
                        var value = await client.GetStringAsync(urlget + "items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth);
                        List<Valresult> addcartItems = JsonConvert.DeserializeObject<List<Valresult>>(value);
                        var value2 = await client.GetStringAsync(urlget + "items/getitemcat?regid=" + regidh + "&cat=" + selcat.Text + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                        List<Getitemlistid> obj = JsonConvert.DeserializeObject<List<Getitemlistid>>(value2);


                        listOfTableItems = obj;
                        itemsview.ItemsSource = obj;
                        Task.WaitAll();
                        getcartsum(UserIDH);
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }



        }
    }

}

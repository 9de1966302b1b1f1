/*
 * Handles the cart and header actions of the item-list page. These cover adding a tapped item,
 * sending cart additions and updates to the order service, and clearing a cart that holds another
 * restaurant's items. They also check that the restaurant is open before opening the cart, load
 * offers, and switch the header while the list scrolls. Item data is read back from hidden labels
 * in the tapped card's visual tree. Each network method creates its own HttpClient, sends GET
 * requests with hand-built query strings and parses the JSON reply as a list with Json.NET. The
 * shared state is UserIDH, regidh and the regid label, whose text is compared with regidh to
 * decide whether adding needs a replace prompt.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Syrovia.Models;

namespace Syrovia
{   
    public partial class Items : ContentPage
    {
        /// <summary>
        /// Tap handler for an item's add frame. It reads the item from the card around the tapped
        /// frame, swaps the add button for the quantity stepper, and then takes one of three cart
        /// paths. If regid is empty, or matches regidh, it adds directly. If regid differs from
        /// regidh, it asks before clearing the cart. Because the method is async void, exceptions
        /// escape unless they are inside the try block, and the layout walk sits outside that
        /// block.
        /// </summary>
        private async void Add_Clicked(object sender, EventArgs e)
        {
            Frame s = sender as Frame;
            // A user id that is null or empty counts as not logged in, so the tap opens the login
            // page and nothing is added.
            if (UserIDH == "" || UserIDH == null)
            {
                // Coordinates are passed to the login page as strings, while other pages in this
                // file receive lath and longth directly.
                await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                if (s != null)
                {
                    // The add frame's AutomationId carries the item code of its card. It is
                    // compared further down with the code read from the card labels.
                    string itemcodes = s.AutomationId;
                    String rate = "";
                    String ItemCodeh = "";
                    String ItemNameh = "";
                    String discounth="";


                    // The walk goes up five levels to reach the card's Grid: StackLayout,
                    // AbsoluteLayout, AbsoluteLayout, Frame, StackLayout, then Grid. It only works
                    // with exactly this nesting. With any other template one of the as-casts
                    // yields null, and the next Parent access throws outside the try block.
                    StackLayout buttons = s.Parent as StackLayout;
                    AbsoluteLayout dep1 = buttons.Parent as AbsoluteLayout;
                    AbsoluteLayout dep2 = dep1.Parent as AbsoluteLayout;
                    Frame dep3 = dep2.Parent as Frame;
                    StackLayout dep4 = dep3.Parent as StackLayout;
                    Grid grid = dep4.Parent as Grid;                    
                    
                    // The item fields are read from labels inside the card's StackLayouts whose
                    // StyleId begins with "itemdet". The labels are matched by StyleId prefix, so
                    // if several labels share a prefix, the last one visited wins.
                    foreach (var child in grid.Children)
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
                                        
                                        // Price text is shown with a rupee sign. Removing it
                                        // leaves only the number to send, so "₹120" becomes "120".
                                        rate = dataid.Replace("₹", "");
                                    }
                                    if (id.StartsWith("discounthid"))
                                    {

                                        // The discount label is cleaned the same way as the price,
                                        // and the result is sent as the itemdiscount query value.
                                        discounth = dataid.Replace("₹", "");
                                    }
                                }
                            }
                        }
                    }
                    
                    // The add frame is hidden before any request, so the stepper appears at once.
                    // If the user declines the replace prompt, the add frame is shown again and
                    // the stepper hidden.
                    s.IsVisible = false;
                    var handler = new HttpClientHandler();
                    HttpClient client = new HttpClient(handler);
                    // Among the sibling frames, "but1" frames are hidden and "but2" frames (the
                    // stepper) are shown.
                    foreach (var j in buttons.Children)
                    {
                        if (j is Frame)
                        {

                            string frameid = ((Frame)j).StyleId;
                            if (frameid.StartsWith("but1"))
                            {
                                ((Frame)j).IsVisible = false;
                            }
                            if (frameid.StartsWith("but2"))
                            {
                                ((Frame)j).IsVisible = true;
                                var children = ((Layout)j).Children;
                                foreach (Xamarin.Forms.Element layout in children)
                                {
                                    if (layout is StackLayout && ((StackLayout)layout).StyleId.StartsWith("itqty"))
                                    {
                                        // The quantity row is revealed only when the code read
                                        // from the labels equals the tapped frame's AutomationId.
                                        // On a mismatch the stepper frame shows without its
                                        // quantity row.
                                        if (ItemCodeh == itemcodes)
                                        {
                                            ((StackLayout)layout).IsVisible = true;

                                            foreach (var child in ((StackLayout)layout).Children)
                                            {
                                                if (child is Label)
                                                {
                                                    string id = ((Label)child).StyleId;
                                                    // The quantity label is set to "1" to match the
                                                    // quantity=1 that the add request sends.
                                                    if (id.StartsWith("Quantity"))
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

                    // No customisation is chosen on this path, so these three values go into the
                    // query string as empty values.
                    string customizeditemcodeh = "";
                    string customizeditemnameh = "";
                    string customizeditemvalueh = "";


                    try
                    {
                        // An empty or null regid text means no cart is known for this page yet, so
                        // the item is added without a prompt, as in the last else branch.
                        if (regid.Text != "" && regid.Text != null)
                        {
                            // When the cart's restaurant in regid differs from this page's regidh,
                            // adding would mix restaurants. The user is asked whether to clear the
                            // cart first.
                            if (regidh != regid.Text)
                            {
                                bool answa = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");

                                if (answa == true)
                                {
                                    // After the user agrees, this request clears the current
                                    // user's cart, and only then is the new item added. The reply
                                    // is parsed but not inspected.
                                    var uri = "http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "");


                                    string contentrep = await client.GetStringAsync(uri);
                                    var replaced = JsonConvert
                                        .DeserializeObject<List<Syrovia.Models.Valresult>>(contentrep);

                                    // Quantity is fixed at 1, so the line value equals the unit
                                    // rate. A rate of "120" is sent as both itemrate and
                                    // itemvalue. The cart line is tied to this page's restaurant
                                    // through refid=regidh.
                                    var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount="+discounth;

                                    string content = await client.GetStringAsync(uri2);
                                    var added = JsonConvert
                                        .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                                    // The item list of this restaurant is fetched again for the
                                    // current user after the add.
                                    var uri3 = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname="+ Uri.EscapeDataString(UserIDH ?? "");

                                    string content2 = await client.GetStringAsync(uri3);
                                    var items = JsonConvert
                                        .DeserializeObject<List<Syrovia.Models.Getitemlistid>>(content2);

                                    // The cart summary for the user and category drives the bottom
                                    // bar. It is loaded directly here instead of through
                                    // getcartsum.
                                    var uri4 = "http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory="+ mcategoryh;
                                    string content4 = await client.GetStringAsync(uri4);
                                    var cartsum = JsonConvert
                                        .DeserializeObject<List<Syrovia.Models.Getordcartsum>>(content4);
                                    // Each summary row overwrites the bar, so with several rows
                                    // the last row decides what is shown.
                                    for (int i = 0; i < cartsum.Count; i++)
                                    {
                                        Syrovia.Models.Getordcartsum element = cartsum[i];
                                        // Convert.ToInt32 turns a null count into 0, which hides
                                        // the bar. A non-numeric count throws FormatException,
                                        // which the catch below reports.
                                        if (Convert.ToInt32(element.noofitems) > 0)
                                        {
                                            // regid takes the restaurant id from the summary, so
                                            // later adds from this page compare equal and skip the
                                            // prompt.
                                            regid.Text = element.regid;
                                            botframe.IsVisible = true;
                                            cartitem.Text = element.noofitems;
                                            // The plural caption is set only when the count is
                                            // above 1. For a count of "3" the bar shows 3 with "
                                            // Items added". For "1", itemsadd keeps whatever text
                                            // it already had.
                                            if (Convert.ToInt32(element.noofitems) > 1)
                                            {
                                                itemsadd.Text = " Items added";
                                            }
                                            resturent.Text = element.resturent;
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
                                    // On decline, the add frame comes back and the stepper frames
                                    // are hidden, so the card looks as it did before the tap,
                                    // apart from the "but1" frames, which stay hidden.
                                    s.IsVisible = true;
                                    foreach (var j in buttons.Children)
                                    {
                                        if (j is Frame && ((Frame)j).StyleId.StartsWith("but2"))
                                        {
                                            ((Frame)j).IsVisible = false;
                                        }
                                    }
                                }
                            }
                            else
                            {

                                // Same restaurant as the existing cart, so the item is added
                                // without clearing anything.
                                var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth;

                                string content = await client.GetStringAsync(uri2);
                                var added = JsonConvert
                                    .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                                var uri3 = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "");

                                string content2 = await client.GetStringAsync(uri3);
                                var items = JsonConvert
                                    .DeserializeObject<List<Syrovia.Models.Getitemlistid>>(content2);
                                // listOfTableItems is kept in step with what itemsview displays.
                                listOfTableItems = items;
                                itemsview.ItemsSource = items;
                                // getcartsum refreshes the bottom bar from the server after the
                                // add, in place of the inline summary loop used in the replace
                                // branch.
                                getcartsum(UserIDH);
                            }
                        }
                        else
                        {

                            // No cart restaurant is recorded, so the item is added directly and
                            // the list and summary are refreshed as in the same-restaurant branch.
                            var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth;

                            string content = await client.GetStringAsync(uri2);
                            var added = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                            var uri3 = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "");

                            string content2 = await client.GetStringAsync(uri3);
                            var items = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Getitemlistid>>(content2);
                            listOfTableItems = items;
                            itemsview.ItemsSource = items;
                            getcartsum(UserIDH);
                        }

                    
                    }
                    catch (Exception ex)
                    {
                        // Network, JSON and conversion failures inside the try block are all shown
                        // to the user with the exception message.
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a cart line from explicit values, unlike Add_Clicked, which reads them from the UI.
        /// The restaurant check against regid is the same. The user in every query comes from
        /// UserIDH, and quantity, rate, value and discount are sent as given, not fixed at 1.
        /// </summary>
        public async void addtocart(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string itemdiscount)
        {
            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);

            string customizeditemcodeh = "";
            string customizeditemnameh = "";
            string customizeditemvalueh = "";



            try
            {
                // With an empty regid, or one equal to regidh, the add is sent alone, and neither
                // the list nor the bottom bar is refreshed here.
                if (regid.Text != "" && regid.Text != null)
                {
                    // The replace prompt appears only when regid holds a different restaurant than
                    // regidh. If the user declines, nothing is sent.
                    if (regidh != regid.Text)
                    {
                        bool answa = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");

                        if (answa == true)
                        {
                            var uri = "http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "");


                            string contentrep = await client.GetStringAsync(uri);
                            var replaced = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Valresult>>(contentrep);

                            // The order is clear the user's cart, add this line, reload the list,
                            // then reload the summary. Adding before clearing would drop the new
                            // line along with the old ones.
                            var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount="+ itemdiscount;

                            string content = await client.GetStringAsync(uri2);
                            var added = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                            var uri3 = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname="+ Uri.EscapeDataString(UserIDH ?? "");

                            string content2 = await client.GetStringAsync(uri3);
                            var items = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Getitemlistid>>(content2);
                            // Only the view's ItemsSource is replaced here, and listOfTableItems
                            // is left as it was.
                            itemsview.ItemsSource = items;

                            var uri4 = "http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory="+ mcategoryh;
                            string content4 = await client.GetStringAsync(uri4);
                            var cartsum = JsonConvert
                                .DeserializeObject<List<Syrovia.Models.Getordcartsum>>(content4);
                            // This is the same bottom-bar update as in Add_Clicked: the last row
                            // with a positive count sets regid, the counts and the restaurant
                            // name.
                            for (int i = 0; i < cartsum.Count; i++)
                            {
                                Syrovia.Models.Getordcartsum element = cartsum[i];
                                if (Convert.ToInt32(element.noofitems) > 0)
                                {
                                    regid.Text = element.regid;
                                    botframe.IsVisible = true;
                                    cartitem.Text = element.noofitems;
                                    if (Convert.ToInt32(element.noofitems) > 1)
                                    {
                                        itemsadd.Text = " Items added";
                                    }
                                    resturent.Text = element.resturent;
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
                        // Same restaurant: a single add request is sent, and the reply is parsed
                        // but not inspected.
                        var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount;

                        string content = await client.GetStringAsync(uri2);
                        var added = JsonConvert
                            .DeserializeObject<List<Syrovia.Models.Valresult>>(content);
                    }
                }
                else
                {

                    // No cart restaurant is known yet, so the line is added directly.
                    var uri2 = "http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount;

                    string content = await client.GetStringAsync(uri2);
                    var added = JsonConvert
                        .DeserializeObject<List<Syrovia.Models.Valresult>>(content);
                }            
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends an update for an existing cart line identified by cartid, with the given quantity,
        /// rate and value. The call shows no UI change and reports only failures.
        /// </summary>
        public async void addtocartordupd(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string cartid)
        {
            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);


            string customizeditemcodeh = "";
            string customizeditemnameh = "";
            string customizeditemvalueh = "";

            // The URI is built outside the try block, so an exception from Uri.EscapeDataString
            // escapes the async void method instead of reaching the alert.
            var uri2 = "http://orders.example:42143/items/addtocartordupd?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&customizeditemvalue=" + customizeditemvalueh + "&cartid=" + cartid;



            try
            {
                // The reply is deserialized, which surfaces a malformed body as an exception, but
                // the parsed result is not used.
                string content = await client.GetStringAsync(uri2);
                var updated = JsonConvert
                    .DeserializeObject<List<Syrovia.Models.Valresult>>(content);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Before opening the cart, this asks the server whether the restaurant regidh is open. If
        /// it is closed, the user is sent back to the main page instead.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {

            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            var uri = "http://orders.example:42143/items/restopen?regid=" + regidh;
            try
            {
                string content = await client.GetStringAsync(uri);
                var restopen = JsonConvert
                    .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                // Only the first result row is read. An empty list throws
                // ArgumentOutOfRangeException, which ends up in the alert.
                string resval = restopen[0].RESULT;
                // The comparison is exact and case-sensitive, so any RESULT other than "Closed"
                // opens the cart.
                if (resval == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
                else
                {
                    // The cart page gets an empty string as its third argument on this path.
                    await Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Runs the same open-check and navigation as ImageButton_Clicked, for a tap gesture.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            var uri = "http://orders.example:42143/items/restopen?regid=" + regidh;
            try
            {
                string content = await client.GetStringAsync(uri);
                var restopen = JsonConvert
                    .DeserializeObject<List<Syrovia.Models.Valresult>>(content);

                string resval = restopen[0].RESULT;
                if (resval == "Closed")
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
        /// Loads this restaurant's offers into LV, records how many there are in offcnt, and shows
        /// the list only when at least one offer exists.
        /// </summary>
        public async void getoff()
        {
            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            var uri = "http://orders.example:42143/items/getofferdisrest?regid=" + regidh;
            try
            {
                string content = await client.GetStringAsync(uri);
                var offers = JsonConvert
                    .DeserializeObject<List<Syrovia.Models.Getofferdis>>(content);
                LV.ItemsSource = offers;
                // offcnt holds the offer count from the last successful load. A failed load leaves
                // the previous value.
                offcnt = offers.Count;
                if (offers.Count > 0)
                {
                    LV.IsVisible = true;
                }
                else
                {
                    LV.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Opens the search page for this restaurant, passing the user, the coordinates and the
        /// category on.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RestSearch(regidh, UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// Goes back to the main page by pushing a new instance instead of popping the stack.
        /// </summary>
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// Clears the user's cart after confirmation, hides both cart summary frames and reloads
        /// the item list. The prompt is shown without checking what the cart holds.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            var handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            try
            {
                bool answa = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");

                if (answa == true)
                {
                    var uri = "http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "");


                    string contentrep = await client.GetStringAsync(uri);
                    var replaced = JsonConvert
                        .DeserializeObject<List<Syrovia.Models.Valresult>>(contentrep);

                    // Both summary frames are hidden right after the clear, without fetching the
                    // summary again.
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;

                    var uri3 = "http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname="+ Uri.EscapeDataString(UserIDH ?? "");

                    string content2 = await client.GetStringAsync(uri3);
                    var items = JsonConvert
                        .DeserializeObject<List<Syrovia.Models.Getitemlistid>>(content2);

                    // Only itemsview is rebound, so listOfTableItems keeps the list from before
                    // the clear.
                    itemsview.ItemsSource = items;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Switches the page header between normal and search mode based on how far the item list
        /// has scrolled vertically.
        /// </summary>
        private void itemsview_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            double size = e.VerticalOffset;
            // Below 250 the page returns to normal mode: navigation bar and back control shown,
            // search frame hidden. restdis is not shown again here.
            if (size<250)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                backpush.IsVisible = true;
                itemsearchframe.IsVisible = false;
                return;
            }
              
            // Between 250 and the thresholds below, nothing changes, so the header keeps its last
            // state. With nextbooklen 3, search mode starts past 420. With nextbooklen 8, it waits
            // until past 520.
            if (size > 420&&nextbooklen< 5)
            {
                NavigationPage.SetHasBackButton(this, false);
                backpush.IsVisible = false;
                restdis.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, true);
                itemsearchframe.IsVisible = true;
            }
            // The second threshold applies only when nextbooklen is above 5. At exactly 5 neither
            // rule matches, so search mode never starts for that value.
            if (size > 520 && nextbooklen > 5)
            {
                NavigationPage.SetHasBackButton(this, false);
                backpush.IsVisible = false;
                restdis.IsVisible = false;
                NavigationPage.SetHasNavigationBar(this, true);
                itemsearchframe.IsVisible = true;
            }
        }
    }
}

/*
 * Runs the cart, search and navigation steps of an item-listing page against a remote HTTP service
 * that answers with JSON lists. Adding an item compares the restaurant id of the current cart,
 * shown in regid, with the page's restaurant regidh. When they differ, the user is asked whether
 * to replace the cart; replacing clears the cart, adds the item, reloads the item list and
 * refreshes the bottom cart bar. Several handlers share one check that reads the restaurant's open
 * status and sends the user back to MainPage when it reads "Closed". The shared state is the
 * partial class fields UserIDH, regidh, lath, longth and mcategoryh.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class ItemsNew : ContentPage
    {
        /// <summary>
        /// Picks one of three paths. If no cart restaurant is recorded, or it matches regidh, the
        /// item is added directly. If it differs, the item is added only after the user confirms a
        /// replacement, and only that path refreshes the list and the cart bar. Because the method
        /// is async void, callers cannot await it, so every failure is caught here and shown as an
        /// alert.
        /// </summary>
        public async void addtocart(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string itemdiscount)
        {
            HttpClient clientH = new HttpClient(new HttpClientHandler());
            // The customization values are never filled in this method, so each request sends them
            // as empty strings.
            string customizeditemcodeh = "";
            string customizeditemnameh = "";
            string customizeditemvalueh = "";

            try
            {
                // An empty or null regid means no cart restaurant is known yet, so there is
                // nothing to conflict with.
                if (regid.Text != "" && regid.Text != null)
                {
                    if (regidh != regid.Text)
                    {
                        // Answering No leaves the cart untouched and sends no request.
                        bool answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                        if (answer == true)
                        {
                            // The cart has to be cleared before the add request; in the other
                            // order, the clear would also remove the new item. A null UserIDH
                            // becomes an empty string because Uri.EscapeDataString throws on null.
                            string repcartH = await clientH.GetStringAsync(@"http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "");
                            var repcartitemH = JsonConvert.DeserializeObject<List<Valresult>>(repcartH);
                            // Only the item name and the user are escaped. The code, ref id,
                            // quantity, rate, value and discount go into the query as they are, so
                            // they must already be URL-safe.
                            string addcartH = await clientH.GetStringAsync(@"http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount + "");
                            var addcartitemH = JsonConvert.DeserializeObject<List<Valresult>>(addcartH);
                            // Fetches the current restaurant's item list again with the Rest
                            // filter, so the list is rebuilt after the cart changed.
                            string itemlstH = await clientH.GetStringAsync(@"http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "");
                            var itemlstitemH = JsonConvert.DeserializeObject<List<Getitemlistid>>(itemlstH);
                            itemsview.ItemsSource = itemlstitemH;
                            // The cart summary is filtered by mcategoryh as well as by user.
                            string cartsumH = await clientH.GetStringAsync(@"http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory=" + mcategoryh + "");
                            var itemscartsumH = JsonConvert.DeserializeObject<List<Getordcartsum>>(cartsumH);
                            // A row with a positive count shows the bar and copies its restaurant
                            // into regid, so the next add for that restaurant takes the direct
                            // path. For example, noofitems "3" shows the bar with "3" and " Items
                            // added", and "0" hides the bar. A non-numeric count throws and ends
                            // in the catch.
                            foreach (var itemcartsumdataH in itemscartsumH)
                            {
                                if (Convert.ToInt32(itemcartsumdataH.noofitems) > 0)
                                {
                                    regid.Text = itemcartsumdataH.regid;
                                    botframe.IsVisible = true;
                                    cartitem.Text = itemcartsumdataH.noofitems;
                                    if (Convert.ToInt32(itemcartsumdataH.noofitems) > 1)
                                    {
                                        // The label changes only for counts above one; for a count
                                        // of 1 it keeps its earlier text.
                                        itemsadd.Text = " Items added";
                                    }
                                    resturent.Text = itemcartsumdataH.resturent;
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
                        // Same restaurant: the item is added to the existing cart, and neither the
                        // list nor the cart bar is refreshed here.
                        string addcartH = await clientH.GetStringAsync(@"http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount + "");
                        var addcartitemH = JsonConvert.DeserializeObject<List<Valresult>>(addcartH);
                    }
                }
                else
                {
                    string addcartH = await clientH.GetStringAsync(@"http://orders.example:42143/items/addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount + "");
                    var addcartitemH = JsonConvert.DeserializeObject<List<Valresult>>(addcartH);
                }
            }
            catch (Exception ex)
            {
                // Network, JSON and number-conversion errors all end here and are shown by their
                // message.
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends a change to the cart row named by cartid, with the customization fields empty. It
        /// returns a Task and has no try/catch, so any failure reaches the caller that awaits it.
        /// </summary>
        public async Task addtocartordupd(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string cartid)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            string customizedcartid = "";
            string customizeditemcodeH = "";
            string customizeditemnameH = "";
            string customizeditemvalueH = "";
            string cartupd = await client.GetStringAsync(@"http://orders.example:42143/items/addtocartordupd?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeH + "&customizeditemname=" + customizeditemnameH + "&customizeditemvalue=" + customizeditemvalueH + "&customizeditemvalue=" + customizeditemvalueH + "&cartid=" + cartid + "");
            var cartupdResult = JsonConvert.DeserializeObject<List<Valresult>>(cartupd);
        }

        /// <summary>
        /// Opens the cart only while the restaurant is open. When the status reads "Closed", it
        /// alerts and pushes MainPage instead; otherwise it pushes Cart with an empty third
        /// argument.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                string restres = await client.GetStringAsync(@"http://orders.example:42143/items/restopen?regid=" + regidh + "");
                var restdata = JsonConvert.DeserializeObject<List<Valresult>>(restres);
                // Only the first result row is read. An empty list throws here and ends in the
                // catch alert.
                string valo = restdata[0].RESULT;
                if (valo == "Closed")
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
        /// Follows the same open-check and navigation steps as the image button, for a tap gesture.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                string restres = await client.GetStringAsync(@"http://orders.example:42143/items/restopen?regid=" + regidh + "");
                var restdata = JsonConvert.DeserializeObject<List<Valresult>>(restres);
                string valo = restdata[0].RESULT;
                if (valo == "Closed")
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
        /// After the user confirms, it clears the user's cart, hides both summary frames and
        /// reloads the item list. Answering No does nothing.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                bool answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                if (answer == true)
                {
                    string repcart = await client.GetStringAsync(@"http://orders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "");
                    var repcartitem = JsonConvert.DeserializeObject<List<Valresult>>(repcart);
                    // The frames are hidden only after the clear request has returned without
                    // throwing.
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;
                    string itemlst = await client.GetStringAsync(@"http://orders.example:42143/items/getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "");
                    var itemlstitem = JsonConvert.DeserializeObject<List<Getitemlistid>>(itemlst);
                    itemsview.ItemsSource = itemlstitem;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Searches on the server only once the text is longer than three characters. For example,
        /// "pizz" (4) sends a query, while "piz" (3) or a cleared box restores the cached list.
        /// Every change above the threshold sends its own request.
        /// </summary>
        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                if (e.NewTextValue.Length > 3)
                {
                    string itemlst = await client.GetStringAsync(@"http://orders.example:42143/items/getitemsearch?regid=" + regidh + "&cat=" + Uri.EscapeDataString(e.NewTextValue) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "");
                    var itemlstitem = JsonConvert.DeserializeObject<List<Getitemlistid>>(itemlst);
                    itemsview.ItemsSource = itemlstitem;
                }
                else
                {
                    // A new ObservableCollection is built from listOfTableItems, so the view is
                    // bound to a copy and not to the cached list itself.
                    itemsview.ItemsSource = new ObservableCollection<Getitemlistid>(listOfTableItems);

                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Acts only when the restaurant reads "Closed". While it is open, nothing changes on the
        /// page.
        /// </summary>
        public async void checkclose()
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                string restres = await client.GetStringAsync(@"http://orders.example:42143/items/restopen?regid=" + regidh + "");
                var restdata = JsonConvert.DeserializeObject<List<Valresult>>(restres);
                string valo = restdata[0].RESULT;
                if (valo == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
  
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Runs the open check each time the page appears. A closed restaurant sends the user to
        /// MainPage; an open one loads the items and, only for a non-empty user, the cart summary.
        /// </summary>
        protected override async void OnAppearing()
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                string restres = await client.GetStringAsync(@"http://orders.example:42143/items/restopen?regid=" + regidh + "");
                var restdata = JsonConvert.DeserializeObject<List<Valresult>>(restres);
                string valo = restdata[0].RESULT;
                if (valo == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
                }
                else
                {
                    getitems();
                if (UserIDH != null && UserIDH != "")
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
        /// Handles the back button by pushing a new MainPage instead of popping this page.
        /// Returning true tells Xamarin.Forms the press was handled, so the default back navigation
        /// does not also run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
            return true;
        }




    }

}

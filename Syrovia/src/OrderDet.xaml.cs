/*
 * Shows the details of one past order and lets the user reorder it. The constructor stores the
 * user, order number, location and category, then starts three unawaited async void requests to
 * the web service. One fills the item list, one fills the bill summary, and one fills the
 * restaurant and delivery details. The order request also stores the restaurant id in regidh, and
 * the reorder tap handler sends that id, so reordering depends on that request having finished.
 * The remaining handlers open login or profile, open help, or go back.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDet : ContentPage
    {
        public string UserIDH { get; set; }
        public string ordnoh { get; set; }
        /// <summary>
        /// Set only by getorder from the response, so it stays null until that request succeeds;
        /// the reorder handler uses it as the restaurant id.
        /// </summary>
        public string regidh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public OrderDet(string uname, string ordno, string lat, string longt, string mcategory)
        {
            InitializeComponent();           
            UserIDH = uname;
            ordnoh = ordno;
            mcategoryh = mcategory;
            lath = lat;
            longth = longt;
            // None of these three calls is awaited, so the constructor returns before any data
            // arrives, and the responses may land in any order.
            getcartsum(ordnoh);
            getcartsumord(ordnoh);
            getorder(ordnoh);
            ordet.Text = "ORDER #" + ordnoh;
        }

        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // Only an empty string counts as signed out; a null id is not equal to "" and goes to
            // the profile branch.
            if (UserIDH == "")
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
            }
        }
        /// <summary>
        /// Binds the deserialized line items directly as the BindableLayout source of itemsview.
        /// Failures are caught and shown as an alert, because an exception from an async void
        /// method would otherwise escape to the UI thread.
        /// </summary>
        public async void getcartsum(string ordno)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                string url = "http://api.foodorders.example:42143/items/getorddet?ordno="+ordno;
                string result = await client.GetStringAsync(url);
                var deserializedList = JsonConvert.DeserializeObject<List<Models.Getorddet>>(result);
                BindableLayout.SetItemsSource(itemsview, deserializedList);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        public async void getorder(string ordno)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                string url = "http://api.foodorders.example:42143/items/getorder?ordno=" + ordno;
                string result = await client.GetStringAsync(url);
                var deserializedList = JsonConvert.DeserializeObject<List<Models.Getorder>>(result);
                // Each row overwrites the same labels, so with several rows the last one wins.
                // With an empty list the labels keep their XAML values and regidh stays unset.
                for (int i = 0; i < deserializedList.Count; i++)
                {
                    var order = deserializedList[i];
                    entityname.Text = order.entityname;
                    eadd.Text = order.entityaddresss;
                    regidh = order.regid;
                    delname.Text = order.delvertoname;
                    dadd.Text = order.delvertoadd;
                    orderstatus.Text = order.orderstatus;
                    if(order.orderstatus=="Delivered")
                    {
                        orddeldet.IsVisible = true;
                        // Convert.ToDateTime parses with the current culture, and a parse failure
                        // ends in the catch alert. The format prints the full month name and a
                        // 12-hour time with an AM/PM marker.
                        DateTime deldate = Convert.ToDateTime(order.deltime);
                        orddeldate.Text = "Delivered on : " + deldate.ToString("MMMM dd yyyy hh:mm tt");
                        orddelby.Text = "by "+order.delby;
                    }
                    else
                    {
                        orddeldet.IsVisible = false;
                    }

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        public async void getcartsumord(string ordno)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                string url = "http://api.foodorders.example:42143/items/getcartsumord?ordno=" + ordno;
                string result = await client.GetStringAsync(url);
                var deserializedList = JsonConvert.DeserializeObject<List<Models.Getordcartsumdet>>(result);
                // As in getorder, each row rewrites the same summary labels, so only the last row
                // is shown.
                for (int i = 0; i < deserializedList.Count; i++)
                {
                    var sum = deserializedList[i];
                    amount.Text = "₹" + sum.amount.ToString();
                    discount.Text = "₹" + sum.totaldiscount.ToString();
                    delchgs.Text = "₹" + sum.delcchgs.ToString();
                    payable.Text = "₹" + sum.totamount.ToString();
                    gstpack.Text = "₹" + sum.gstpack.ToString();
                    // Only the exact text "Cash On Delivery" shows as cash; any other value,
                    // including other casing, shows as bank.
                    if (sum.paymenttype.ToString() == "Cash On Delivery")
                    {
                        pamenttype.Text = "Paid by cash";                    
                    }
                    else
                    {
                        pamenttype.Text = "Paid Via Bank";
                    }
                    // For example, noofitems 3 and totamount 450 give ", 3 Items, ₹450".
                    itemdet.Text = ", " + sum.noofitems.ToString() + " Items, ₹" + sum.totamount.ToString();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Pops from the application main page's navigation stack, not through this page's own
            // Navigation property.
            Application.Current.MainPage.Navigation.PopAsync();
        }
        /// <summary>
        /// Reorders this order: it checks that the restaurant is open, looks for a non-empty cart,
        /// asks before replacing that cart, copies the order into the cart with reordupd, then
        /// opens the cart page.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                string regidcarth = "";
                HttpClient clientr = new HttpClient(new HttpClientHandler());
                string urlr = "http://api.foodorders.example:42143/items/restopen?regid=" + regidh;
                string resultr = await clientr.GetStringAsync(urlr);
                var deserializedListr = JsonConvert.DeserializeObject<List<Models.Valresult>>(resultr);
                // Only the first result is read; an empty list throws, and the failure alert is
                // shown.
                if (deserializedListr[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                }
                else
                {
                    HttpClient client = new HttpClient(new HttpClientHandler());
                    string url = "http://api.foodorders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory="+mcategoryh;
                    string result = await client.GetStringAsync(url);
                    var deserializedList = JsonConvert.DeserializeObject<List<Models.Getordcartsum>>(result);
                    // regidcarth ends as the regid of the last row with a positive item count; an
                    // empty string means no such row was found.
                    for (int i = 0; i < deserializedList.Count; i++)
                    {
                        var sum = deserializedList[i];
                        if (Convert.ToInt32(sum.noofitems) > 0)
                        {
                            regidcarth = sum.regid;
                        }
                    }
                    if (regidcarth != "")
                    {
                        // Answering No sends no cart request, but the flow still continues to the
                        // cart page below.
                        bool answer = await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No");
                        if (answer == true)
                        {
                            // The cart-replace request is awaited before the reorder request goes
                            // out, so the two reach the server in that order.
                            string url2 = "http://api.foodorders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "");
                            string result2 = await client.GetStringAsync(url2);
                            var deserializedList2 = JsonConvert.DeserializeObject<List<Models.Valresult>>(result2);


                            string url3 = "http://api.foodorders.example:42143/items/reordupd?ordno=" + ordnoh + "&uname=" + Uri.EscapeDataString(UserIDH ?? "");
                            string result3 = await client.GetStringAsync(url3);
                            var deserializedList3 = JsonConvert.DeserializeObject<List<Models.InsertExec>>(result3);
                        }
                    }
                    else
                    {
                        // With no conflicting cart, the order is copied in without asking the
                        // user.
                        string url1 = "http://api.foodorders.example:42143/items/reordupd?ordno=" + ordnoh + "&uname=" + Uri.EscapeDataString(UserIDH ?? "");
                        string result1 = await client.GetStringAsync(url1);
                        var deserializedList1 = JsonConvert.DeserializeObject<List<Models.InsertExec>>(result1);
                    }
                    // Passes regidh from getorder as the restaurant id and an empty string as the
                    // third argument.
                    await Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        private void Help_Clicked(object sender, EventArgs e)
        {
            // Opens help with the same user, location and category context that the other pages
            // receive.
            Navigation.PushAsync(new Help(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }
    }
}

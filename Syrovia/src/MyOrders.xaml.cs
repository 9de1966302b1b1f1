/*
 * Shows a user's past orders from an order service and lets the user reorder one, rate it, open
 * its details or move to other pages. The constructor stores the user id, latitude, longitude and
 * category, and every navigation passes them on to the next page. It also starts the order fetch.
 * Reordering reads the order number, category and regid from labels in the tapped card, checks
 * whether the restaurant is open, then updates the cart and opens the Cart page. The card handlers
 * overwrite mcategoryh, so later requests and pages use the last tapped card's category.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Syrovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
        /// <summary>
        /// These four values are handed unchanged to each page this one opens, except where a
        /// handler replaces the category.
        /// </summary>
        public string UserIDH { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public MyOrders(string uname, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // Because the call is async void, it returns at its first await, so the page finishes
            // building before the orders arrive and addrview fills in later.
            getcartsum(UserIDH);
        }

        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // Only the exact empty string leads to the login page; any other value, null included,
            // opens the profile.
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
        /// Returning true stops the default pop and pushes ProfileInfo onto the stack instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
            return true;
        }
        private async void bakbut(object sender, EventArgs e)
        {

            await Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
        }

        public async void getcartsum(string uname)
        {
            try
            {
                HttpClient client = new HttpClient(new HttpClientHandler());
                // A null user name is sent as an empty value, and the category is appended as it
                // is.
                var data = await client.GetStringAsync("http://foodorders.example:42143/items/getorderinfo?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh);

                var orders = JsonConvert.DeserializeObject<List<Getorderinfo>>(data);

                // Setting ItemsSource replaces the whole list. On any failure, whether network,
                // HTTP status or JSON, the alert shows the exception message and the list keeps
                // its earlier source.
                addrview.ItemsSource = orders;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Climbs from the button through a Frame and three StackLayouts to reach the card, so
            // the chain depends on that exact XAML nesting; if the nesting differs, a cast yields
            // null and the next member access throws.
            StackLayout card = ((((((sender as Button).Parent) as Frame).Parent) as StackLayout).Parent as StackLayout).Parent as StackLayout;
            string ordnoh = "", regidh = "", regidcarth = "";
            foreach (View view in card.Children)
            {
                if (view is StackLayout)
                {
                    // Only child stacks whose StyleId begins with adddet are searched. Labels are
                    // matched by StyleId prefix, and if several match, the last one wins.
                    if (((StackLayout)view).StyleId.StartsWith("adddet"))
                    {

                        foreach (View detview in ((StackLayout)view).Children)
                        {
                            if (detview is Label)
                            {
                                string lblval = (detview as Label).Text;
                                string lblid = (detview as Label).StyleId;
                                if (lblid.StartsWith("ordno"))
                                {
                                    ordnoh = lblval;

                                }
                                if (lblid.StartsWith("mcat"))
                                {
                                    // Overwrites the page-wide category, which the cart-sum
                                    // request and the Cart page then use.
                                    mcategoryh = lblval;
                                }
                                if (lblid.StartsWith("regid"))
                                {
                                    regidh = lblval;
                                }
                            }
                        }

                    }
                }
            }

            try
            {
                HttpClient clientrest = new HttpClient(new HttpClientHandler());
                var datarest = await clientrest.GetStringAsync("http://foodorders.example:42143/items/restopen?regid=" + regidh);

                var reststatus = JsonConvert.DeserializeObject<List<Valresult>>(datarest);

                // Only the exact text Closed blocks the reorder; an empty result list throws and
                // ends in the failure alert.
                if (reststatus[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                }
                else
                {

                    HttpClient client = new HttpClient(new HttpClientHandler());
                    var data = await client.GetStringAsync("http://foodorders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory=" + mcategoryh);

                    var sums = JsonConvert.DeserializeObject<List<Getordcartsum>>(data);

                    // Keeps the regid of the last summary with a positive item count: counts 0, 2,
                    // 3 give the third summary's regid. An empty string after the loop means no
                    // summary had items.
                    for (int i = 0; i < sums.Count; i++)
                    {
                        var sum = sums[i];
                        if (Convert.ToInt32(sum.noofitems) > 0)
                        {
                            regidcarth = sum.regid;
                        }
                    }
                    if (regidcarth != "")
                    {
                        // Yes clears the cart through addtocartrep and then reorders. No skips
                        // both calls, but the Cart page below still opens.
                        if (await this.DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No"))
                        {
                            var datareplace = await client.GetStringAsync("http://foodorders.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));

                            var replaceresult = JsonConvert.DeserializeObject<List<Valresult>>(datareplace);

                            var dataupordno = await client.GetStringAsync("http://foodorders.example:42143/items/reordupd?ordno=" + ordnoh + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));

                            var reorderresult = JsonConvert.DeserializeObject<List<InsertExec>>(dataupordno);
                        }
                    }
                    else
                    {
                        var dataupordno = await client.GetStringAsync("http://foodorders.example:42143/items/reordupd?ordno=" + ordnoh + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));

                        var reorderresult = JsonConvert.DeserializeObject<List<InsertExec>>(dataupordno);
                    }
                    // Reached after either branch, so Cart opens with the regid taken from the
                    // tapped card.
                    await Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            // The button's AutomationId carries the order number handed to the rating page.
            string ordno = (sender as Button).AutomationId;
            await Navigation.PushAsync(new rating(ordno, UserIDH, lath, longth, mcategoryh));

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            // The tapped StackLayout's AutomationId holds the order number, and its mcat label
            // replaces the shared category before OrderDet opens.
            string ordno = layout.AutomationId;

            foreach (View view in layout.Children)
            {
                if (view is Label)
                {
                    string lblval = (view as Label).Text;
                    string lblid = (view as Label).StyleId;

                    if (lblid.StartsWith("mcat"))
                    {
                        mcategoryh = lblval;
                    }
                }
            }

            Navigation.PushAsync(new OrderDet(UserIDH, ordno, lath, longth, mcategoryh));
        }

        private async void Homebutton_Clicked(object sender, EventArgs e)
        {
            // Home keeps the current category.
            await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        /// <summary>
        /// Each of these buttons passes a fixed category name, which becomes the category on the
        /// opened MainPage.
        /// </summary>
        private async void Foodbutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Food"));
        }

        private async void Meatbutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Meat"));
        }

        private async void Store_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "General Store"));
        }
    }
}

/*
 * Shows the user's cart for one category and places the order. The constructor stores the user,
 * registration, coordinates and category, then starts getcartdet without awaiting it. That method
 * loads the cart summary (which can replace regidh and sets the restaurant name) and the cart
 * lines bound to itemsview. When the address passed in is empty, it also loads the user's last
 * saved address and coordinates. The change, bill-summary and place-order buttons pass on whatever
 * the properties hold at that moment, so their values depend on whether the load has finished.
 * Placing an order sends those values to the orders service and goes on to CancelOrder with the
 * result.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cart : ContentPage
    {
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        /// <summary>
        /// An empty address means none has been chosen yet, and getcartdet then fetches the saved
        /// one.
        /// </summary>
        public Cart(string uname, string regid, string address, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            regidh = regid;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            deladdress.Text = address;
            // async void: the constructor returns before any data arrives, and failures surface
            // only as the alert inside getcartdet.
            getcartdet(uname, address);
        }
        public async void getcartdet(string uname, string address)
        {
            try
            {
                using HttpClient client = new HttpClient(new HttpClientHandler());
                // uname is escaped, with null sent as empty, while the category is appended as it
                // stands.
                var sum = JsonConvert.DeserializeObject<List<Getordcartsum>>(await client.GetStringAsync("http://orders.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh));
                // An empty summary leaves regidh as the constructor set it and the restaurant
                // label unchanged.
                if (sum.Count > 0)
                {
                    regidh = sum[0].regid;
                    resturent.Text = sum[0].resturent;
                }
                var lines = JsonConvert.DeserializeObject<List<Getcartdet>>(await client.GetStringAsync("http://orders.example:42143/items/getcartdet?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh));
                BindableLayout.SetItemsSource(itemsview, lines);
                // Only exactly "" counts here; a null address skips the lookup.
                if (address == "")
                {
                    var addresses = JsonConvert.DeserializeObject<List<Addressuser>>(await client.GetStringAsync("http://orders.example:42143/items/address_user_cart?UserIDH=" + Uri.EscapeDataString(uname ?? "")));
                    if (addresses.Count > 0)
                    {
                        deladdress.Text = addresses[0].last_location;
                        lath = Convert.ToDouble(addresses[0].last_latitude, CultureInfo.InvariantCulture).ToString();
                        longth = Convert.ToDouble(addresses[0].last_longitude, CultureInfo.InvariantCulture).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private void change_Clicked(object sender, EventArgs e)
        {
            // Passes the current property values, which a getcartdet still running may change
            // afterwards.
            Navigation.PushAsync(new CartAddress(UserIDH, regidh, lath, longth, mcategoryh));
        }
        private void billsum_Clicked(object sender, EventArgs e)
        {
            this.ShowPopup(new CartSum(lath, longth, UserIDH, regidh, mcategoryh));
        }
        private async void placeorder_Clicked(object sender, EventArgs e)
        {
            // Only an empty label blocks the order; the message asks the user to pick an address.
            if (deladdress.Text == "")
            {
                await DisplayAlert("Alert!", "Please select the delivery address", "Ok");
                return;
            }
            try
            {
                // The reverse-geocoded sub-locality becomes the location parameter; when no
                // placemark is found, an empty string is sent.
                var placemark = (await Geocoding.GetPlacemarksAsync(Convert.ToDouble(lath), Convert.ToDouble(longth)))?.FirstOrDefault();
                using HttpClient client = new HttpClient(new HttpClientHandler());
                // transid is sent empty, and the coordinates are re-printed with the invariant
                // culture so the decimal separator is always a dot.
                var result = await client.GetStringAsync("http://orders.example:42143/items/placeorder?UserIDH=" + Uri.EscapeDataString(UserIDH ?? "") + "&regidh=" + regidh + "&transid=&useraddress=" + Uri.EscapeDataString(deladdress.Text) + "&lath=" + Convert.ToDouble(lath).ToString(CultureInfo.InvariantCulture) + "&longth=" + Convert.ToDouble(longth).ToString(CultureInfo.InvariantCulture) + "&location=" + Uri.EscapeDataString(placemark?.SubLocality ?? "") + "&mcategory=" + mcategoryh);
                var res = JsonConvert.DeserializeObject<List<Valresult>>(result);
                // An empty result list or a RESULT of "0" counts as failure; any other RESULT is
                // handed to CancelOrder.
                if (res.Count > 0 && res[0].RESULT != "0")
                {
                    await Navigation.PushAsync(new CancelOrder(UserIDH, res[0].RESULT, lath, longth, mcategoryh));
                }
                else
                {
                    await DisplayAlert("Notification", "Error", "Ok");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

/*
 * Popup that asks a web service for a cart summary and shows its amounts in labels. The
 * constructor stores the user, registration id and category, then starts the fetch without
 * awaiting it. The fetch builds a query string, deserializes a list of summaries and writes each
 * entry's values into the labels. Any failure ends in an alert.
 */
using Syrovia.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartSum : Popup
    {
        public string UserIDh { get; set; }
        public string itemcodeh { get; set; }
        public string regidh { get; set; }
        public string CategoryH { get; set; }
        public string mcategoryh { get; set; }
        List<Valresult> listOfTableItems = new List<Valresult>();
        public CartSum(string lat, string tlong, string uname, string regid, string mcategory)
        {
            InitializeComponent();
            UserIDh = uname;
            regidh = regid;
            mcategoryh = mcategory;
            // A null or empty regid closes the popup before any request is sent.
            if (string.IsNullOrEmpty(regid) || regid == ""){
                Dismiss(""); return;
            }
            // getcartsum is async void, so the constructor returns before the labels are filled.
            getcartsum(lat, tlong, uname, regid);
        }
        public async void getcartsum(string lat, string tlong, string uname, string regid)
        {
            var clienthand = new HttpClientHandler();
            var httpClient = new HttpClient(clienthand);

            try
            {
                var json = await httpClient.GetStringAsync("http://shop.example:42143/" + "items/getcartsumdet?" + "lat=" + Convert.ToDouble(lat).ToString(CultureInfo.InvariantCulture) + "&tlong=" + Convert.ToDouble(tlong).ToString(CultureInfo.InvariantCulture) + "&uname=" + Uri.EscapeDataString(uname ?? "") + "&regid=" + regid+ "&mcategory=" + mcategoryh);
                var sums = JsonConvert.DeserializeObject<List<Getordcartsumdet>>(json);
                // Each entry overwrites the same labels, so the last one is what shows. An empty
                // list leaves them unchanged.
                for (int i = 0; i < sums.Count; i++)
                {
                    var item = sums[i];
                    // The "0.##" format drops trailing zeros: 12.50 shows as ₹12.5 and 12.00 as
                    // ₹12.
                    amount.Text =  "₹" + Convert.ToDouble(item.amount).ToString("0.##");
                    discount.Text = "₹" + Convert.ToDouble(item.totaldiscount).ToString("0.##");
                    delchgs.Text = "₹" + Convert.ToDouble(item.delcchgs).ToString("0.##");
                    payable.Text = "₹" + Convert.ToDouble(item.totamount).ToString("0.##");
                    gstpack.Text = "₹" + Convert.ToDouble(item.gstpack).ToString("0.##");
                    // A zero delivery charge wins over any delivery discount.
                    if (Convert.ToDouble(item.delcchgs) == 0){
                        disdelfee.Text = "Free delivery";
                    }
                    else if(Convert.ToDouble(item.deldiscount) == 0){
                        disdelfee.Text = "";
                    }
                    else
                    disdelfee.Text = "₹" + Convert.ToDouble(item.deldiscount).ToString("0.##") + " on delivery fee";

                    // For example, 20 plus 0 gives 20, which shows savings. A null sum compares as
                    // false, which hides it.
                    double? dissum = item.totaldiscount + item.deldiscount;
                    if (dissum > 0)
                        savings.IsVisible = true;
                    else
                        savings.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

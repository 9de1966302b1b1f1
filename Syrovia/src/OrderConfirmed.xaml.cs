/*
 * Shows a popup confirming an order and fills in its delivery name and address from an HTTP lookup
 * keyed by the order number. The constructor stores the values it is given and starts the lookup,
 * which fills the labels and then closes the popup after a fixed delay.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Syrovia.Models;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderConfirmed : Popup
    {
        public string UserIDH { get; set; }
        public string ordnoh { get; set; }
        public string regidh { get; set; }

        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public OrderConfirmed(string uname,string ordno,string lat, string longt,string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            ordnoh = ordno;
            mcategoryh = mcategory;
            lath = lat;
            longth = longt;
            
            // Not awaited, so the constructor returns while the request is still running.
            getorder(ordnoh);

            
        }





        public async void getorder(string ordno)
        {
            try
            {
                var client = new HttpClient();
                var content= await client.GetStringAsync("http://orders.example:42143/items/getorder?ordno="+ordno);
                var orders = JsonConvert.DeserializeObject<List<Getorder>>(content);
                // Each entry overwrites the previous one, so the last order's regid, name and
                // address are kept; an empty list leaves the labels unchanged.
                for (int i = 0; i < orders.Count; i++)
                {
                    var order = orders[i];
                    
                    regidh = order.regid;
                    delname.Text = order.delvertoname;
                    deladdress.Text = order.delvertoadd;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Faild", ex.Message, "OK");
            }

            // Runs after success or after the alert is closed, so the popup closes itself either
            // way.
            await Task.Delay(5000);
            Dismiss("");
        }
    }
}

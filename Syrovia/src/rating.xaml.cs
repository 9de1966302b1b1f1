/*
 * A Xamarin.Forms page where a user rates one order as a whole, its delivery, and each ordered
 * item, and leaves written feedback. The constructor stores the order number and the user,
 * location and category values, then starts three async loads without waiting for them. One load
 * decides whether the rating sections appear, one fills the header labels, and one binds the order
 * lines. Every button handler sends a GET request with the order number in the query string and
 * reads back a JSON list. Leaving the page, by submitting feedback or by going back, pushes a
 * MyOrders page built from the stored user, latitude, longitude and category.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class rating : ContentPage
    {

        /// <summary>
        /// Taken from the constructor's uname argument and passed on as the first argument whenever
        /// MyOrders is opened.
        /// </summary>
        public string UserIDH { get; set; }

        public string regidh { get; set; }

        public string addressh1 { get; set; }

        /// <summary>
        /// Latitude as passed in; forwarded unchanged to MyOrders together with longth.
        /// </summary>
        public string lath { get; set; }

        public string longth { get; set; }

        /// <summary>
        /// Order number appended to every request URL below; it is concatenated without escaping.
        /// </summary>
        public string ordnoh { get; set; }

        /// <summary>
        /// Category value that is only carried through to MyOrders.
        /// </summary>
        public string mcategoryh { get; set; }


        /// <summary>
        /// The fields are set before the loads start because each load reads ordnoh while building
        /// its URL.
        /// </summary>
        public rating(string ordno, string uname, string lat, string longt, string mcategory)
        {
            // This must run first, because the loads below touch named controls such as restrate
            // and itemsview.
            InitializeComponent();
            this.UserIDH = uname;
            this.lath = lat;
            this.longth = longt;
            this.ordnoh = ordno;
            this.mcategoryh = mcategory;
            // These three calls are async void and are not awaited, so the constructor returns
            // before any of them finishes, and their responses may arrive in any order.
            this.disfoodrate();
            getorder();
            getorddet();

        }

        /// <summary>
        /// Each row overwrites both labels, so with several rows the last one wins; an empty list
        /// leaves the labels as they are.
        /// </summary>
        public async void getorder()
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/getorder?ordno=" + this.ordnoh);
            var res = JsonConvert.DeserializeObject<List<Getorder>>(con);

            for (int i = 0; i < res.Count; i++)
            {
                var item = res[i];
                restname.Text = item.entityname;
                delby.Text = item.delby;
            }
        }
        /// <summary>
        /// The deserialized rows become the items of the itemsview layout, one templated view per
        /// row; the thumbs handlers below read values back from those views.
        /// </summary>
        public async void getorddet()
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/getorddet?ordno=" + this.ordnoh);
            var res = JsonConvert.DeserializeObject<List<Getorddet>>(con);
            BindableLayout.SetItemsSource(itemsview, res);
        }

        /// <summary>
        /// Sends rating 1 for the order. The response list is deserialized but never inspected; if
        /// the request throws, the lines after it do not run and the star row stays visible.
        /// </summary>
        private async void but1_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updordrat?ordno=" + this.ordnoh + "&rat=1");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            // Replaces the clickable star row with a static image whose file name ends in the
            // chosen rating.
            restrate.IsVisible = false;

            restrateimg.Source = "orderrate1.png";
            restrateimg.IsVisible = true;
        }
        /// <summary>
        /// Same steps as but1_Clicked, sending rating 2 and showing orderrate2.png.
        /// </summary>
        private async void but2_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updordrat?ordno=" + this.ordnoh + "&rat=2");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restrate.IsVisible = false;
            restrateimg.Source = "orderrate2.png";
            restrateimg.IsVisible = true;
        }
        /// <summary>
        /// Same steps as but1_Clicked with rating 3.
        /// </summary>
        private async void but3_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updordrat?ordno=" + this.ordnoh + "&rat=3");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restrate.IsVisible = false;
            restrateimg.Source = "orderrate3.png";
            restrateimg.IsVisible = true;
        }
        /// <summary>
        /// Same steps as but1_Clicked with rating 4.
        /// </summary>
        private async void but4_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updordrat?ordno=" + this.ordnoh + "&rat=4");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restrate.IsVisible = false;
            restrateimg.Source = "orderrate4.png";
            restrateimg.IsVisible = true;
        }
        /// <summary>
        /// Same steps as but1_Clicked with rating 5.
        /// </summary>
        private async void but5_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updordrat?ordno=" + this.ordnoh + "&rat=5");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restrate.IsVisible = false;
            restrateimg.Source = "orderrate5.png";
            restrateimg.IsVisible = true;
        }

        /// <summary>
        /// Second rating row: sends rating 1 to the delord endpoint, then hides restdel and shows
        /// delrateimg. horbut2 to horbut5 repeat this with ratings 2 to 5.
        /// </summary>
        private async void horbut1_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delord?ordno=" + this.ordnoh + "&rat=1");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restdel.IsVisible = false;
            delrateimg.Source = "orderrate1.png";
            delrateimg.IsVisible = true;
        }
        private async void horbut2_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delord?ordno=" + this.ordnoh + "&rat=2");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restdel.IsVisible = false;
            delrateimg.Source = "orderrate2.png";
            delrateimg.IsVisible = true;
        }
        private async void horbut3_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delord?ordno=" + this.ordnoh + "&rat=3");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restdel.IsVisible = false;
            delrateimg.Source = "orderrate3.png";
            delrateimg.IsVisible = true;
        }
        private async void horbut4_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delord?ordno=" + this.ordnoh + "&rat=4");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restdel.IsVisible = false;
            delrateimg.Source = "orderrate4.png";
            delrateimg.IsVisible = true;
        }
        private async void horbut5_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delord?ordno=" + this.ordnoh + "&rat=5");
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

            restdel.IsVisible = false;
            delrateimg.Source = "orderrate5.png";
            delrateimg.IsVisible = true;
        }
        /// <summary>
        /// Thumbs-up for one order line. It looks through the clicked button's parent StackLayout
        /// to find that line's item code, then sends rating 5 for that item.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // This assumes the button sits directly inside a StackLayout; any other parent makes
            // st null.
            StackLayout st = (sender as ImageButton).Parent as StackLayout;
            string itemcode = "";

            foreach (View item in st.Children)
            {
                if (item is Label)
                {
                    string lab = (item as Label).Text;

                    // Only a label whose StyleId is "itemcode" supplies the code; if none matches,
                    // an empty itemcode is still sent.
                    if ((item as Label).StyleId == "itemcode")
                    {
                        itemcode = lab;
                    }
                }
                if (item is ImageButton)
                {
                    // Only the sibling marked "thumbsup" changes its image, which marks the chosen
                    // vote on screen before the request is made.
                    if (((ImageButton)item).StyleId == "thumbsup")
                    {
                        (item as ImageButton).Source = "thumbsuprat.png";
                    }
                }

            }

            var httpClient = new HttpClient(new HttpClientHandler());
            // The item code is concatenated unescaped, unlike the feedback text in Button_Clicked.
            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delitem?ordno=" + this.ordnoh + "&rat=5&itemcode=" + itemcode);
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);
        }

        /// <summary>
        /// Mirror of ImageButton_Clicked for thumbs-down: it marks the "thumbsdown" sibling and
        /// sends rating 1 for the item.
        /// </summary>
        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            StackLayout st = (sender as ImageButton).Parent as StackLayout;
            string itemcode = "";

            foreach (View item in st.Children)
            {
                if (item is Label)
                {
                    string lab = (item as Label).Text;

                    if ((item as Label).StyleId == "itemcode")
                    {
                        itemcode = lab;
                    }
                }
                if (item is ImageButton)
                {
                    if (((ImageButton)item).StyleId == "thumbsdown")
                    {
                        (item as ImageButton).Source = "thumbsdownrat.png";
                    }
                }

            }

            var httpClient = new HttpClient(new HttpClientHandler());
            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/delitem?ordno=" + this.ordnoh + "&rat=1&itemcode=" + itemcode);
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);

        }

        /// <summary>
        /// Submits the free-text feedback and then leaves the page.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {
            var httpClient = new HttpClient(new HttpClientHandler());
            // A null Text becomes an empty comment, and EscapeDataString encodes characters such
            // as spaces and '&' so they cannot break the query string.
            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/updfeed?ordno=" + this.ordnoh + "&comm=" + Uri.EscapeDataString(custfeed.Text ?? ""));
            var res = JsonConvert.DeserializeObject<List<InsertExec>>(con);
            // Navigation only happens after the request returns without throwing.
            await Navigation.PushAsync(new MyOrders(this.UserIDH, this.lath.ToString(), this.longth.ToString(), this.mcategoryh));
        }
        /// <summary>
        /// Decides from the server whether either rating section is shown for this order.
        /// </summary>
        private async void disfoodrate()
        {
            var httpClient = new HttpClient(new HttpClientHandler());

            var con = await httpClient.GetStringAsync("http://orders.example:42143/items/getratavail?ordno=" + this.ordnoh);
            var res = JsonConvert.DeserializeObject<List<Valresult>>(con);

            // Only the first row is read, and an empty list throws here. An exact "Hide" hides
            // both sections, and any other value, such as "Show" or "hide", shows them.
            if (res[0].RESULT == "Hide")
            {
                restrate.IsVisible = false;
                foodrate.IsVisible = false;
            }
            else
            {
                restrate.IsVisible = true;
                foodrate.IsVisible = true;
            }

        }
        /// <summary>
        /// Returning true tells Xamarin.Forms the press is handled, so the default pop does not
        /// happen and MyOrders is pushed instead; the push is not awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new MyOrders(this.UserIDH, this.lath.ToString(), this.longth.ToString(), this.mcategoryh));
            return true;
        }

        /// <summary>
        /// The on-screen back button, which opens the same MyOrders page as the hardware back
        /// press.
        /// </summary>
        private async void bakbut(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MyOrders(this.UserIDH, this.lath.ToString(), this.longth.ToString(), this.mcategoryh));
        }

    }
}

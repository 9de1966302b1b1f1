/*
 * Loads one saved address for a user from an HTTP API, lets the user edit it and pick an address
 * type, then sends every field back and opens the Address page when the server reports success.
 * The constructor stores the user name, coordinates, category and address id, then starts popaddr
 * without awaiting it. popaddr fills the entries and also sets addtypeH and latlongh, which
 * Save_Clicked sends back, so a save made before loading finishes sends whatever those hold then.
 * Each request shows any exception in an alert instead of letting it escape.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;



namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAddress : ContentPage
    {
        public string UserIDH { get; set; }
        public string AddressH { get; set; }
        public string LocationH { get; set; }
        public string CityH { get; set; }
        public string PincodeH { get; set; }
        public string latH { get; set; }
        public string longtH { get; set; }

        public string addtypeH { get; set; }

        public string regidH { get; set; }

        public string mcategoryh { get; set; }

        public string idh { get; set; }
        public string latlongh { get; set; }
        /// <summary>
        /// popaddr is async void, so the constructor returns and the page can appear before the
        /// fields are filled.
        /// </summary>
        public EditAddress(string uname,string lat,string longt,string mcategory,string id)
        {

            InitializeComponent();          

            UserIDH = uname;
            mcategoryh = mcategory;
            latH = lat;
            longtH = longt;

            idh = id;

            popaddr();
        }


        public async void popaddr()
        {

            try
            {
                HttpClient httpClient1 = new HttpClient(new HttpClientHandler());
                // The response must be a JSON array; only its first element is used.
                var consresp1 = await httpClient1.GetStringAsync("http://api.example:42143/items/getuseraddid?id=" + idh + "&uname=" + Escape(UserIDH) + "");
                var addresses = JsonConvert.DeserializeObject<List<Getuseraddid>>(consresp1);
                // An empty array leaves the entries as they are and addtypeH and latlongh unset. A
                // JSON null makes Count throw, which the catch below turns into an alert.
                if (addresses.Count == 0) return;

                doorno.Text = addresses[0].flatno;
                street.Text = addresses[0].useraddress;
                locality.Text = addresses[0].locality;
                pincode.Text = addresses[0].userpin.ToString();
                city.Text = addresses[0].usercity.ToString();
                addtypeH = addresses[0].addtype.ToString();
                latlongh = addresses[0].latlong.ToString();
            }
            catch (Exception ex)
            {
                // Because these handlers are async void, this catch is the only place their
                // exceptions are handled.
                await DisplayAlert("Faild", ex.Message, "OK");
            }


        }

        /// <summary>
        /// Each of the four type buttons sets addtypeH to its label, colours itself orange and
        /// resets the other three to #eaeaea. Only Others shows othcpval; the other three hide it.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            addtypeH = "Home";
            home.BackgroundColor = Color.Orange;
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.FromHex("#eaeaea");
            othcpval.IsVisible = false;
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            addtypeH = "Work";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.Orange;
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.FromHex("#eaeaea");
            othcpval.IsVisible = false;
        }

        private void Button_Clicked_2(object sender, EventArgs e)
        {
            // The C# escape yields a single backslash, so the stored value is "Freinds \ Family".
            // Escape sends it as Freinds%20%5C%20Family.
            addtypeH = "Freinds \\ Family";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.Orange;
            others.BackgroundColor = Color.FromHex("#eaeaea");
            othcpval.IsVisible = false;
        }

        private void Button_Clicked_3(object sender, EventArgs e)
        {
            addtypeH = "Others";
            home.BackgroundColor = Color.FromHex("#eaeaea");
            work.BackgroundColor = Color.FromHex("#eaeaea");
            freinds.BackgroundColor = Color.FromHex("#eaeaea");
            others.BackgroundColor = Color.Orange;
            othcpval.IsVisible = true;
        }

        /// <summary>
        /// Null becomes an empty string, so an unset field is sent as "key=" instead of throwing.
        /// For example, "12 Main St" is sent as 12%20Main%20St.
        /// </summary>
        private static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Sends every field as one GET query and reads back a JSON array of InsertExec.
        /// </summary>
        private async void Save_Clicked(object sender, EventArgs e)
        {
            try
            {
                HttpClient httpClient = new HttpClient(new HttpClientHandler());
                // latlongh and idh are appended without Escape, unlike the other values.
                var consrespinsert = await httpClient.GetStringAsync("http://api.example:42143/items/useraddupd?uname=" + Escape(UserIDH) + "&flatno=" + Escape(doorno.Text) + "&useradd=" + Escape(street.Text) + "&locality=" + Escape(locality.Text) + "&city=" + Escape(city.Text) + "&pincode=" + Escape(pincode.Text) + "&latlong=" + latlongh + "&addtype=" +Escape(addtypeH) + "&othval=" +Escape(othname.Text) + "&id=" + idh);
                var result = JsonConvert.DeserializeObject<List<InsertExec>>(consrespinsert);


                // Only the first element's Success value of exactly "1" counts as success. An
                // empty array throws here, and the catch shows that as an alert.
                if (result[0].Success == "1")
                {
                    // regidH is passed on, but nothing in this class assigns it.
                    await Navigation.PushAsync(new Address(UserIDH, regidH, latH, longtH,mcategoryh));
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

        /// <summary>
        /// Fetches the named user's details and fills pname and phoneno. An empty array leaves them
        /// unchanged, and errors become an alert, the same as in popaddr.
        /// </summary>
        public async void getuserdet(string uname)
        {
            try
            {
                HttpClient httpClient2 = new HttpClient(new HttpClientHandler());

                var consresp2 = await httpClient2.GetStringAsync("http://api.example:42143/items/getuserdet?uname=" + Escape(uname) + "");
                var userdet = JsonConvert.DeserializeObject<List<Getuserdet>>(consresp2);
                if (userdet.Count == 0) return;

                pname.Text = userdet[0].username;
                phoneno.Text = userdet[0].userphone.ToString();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Each entry grows to height 55 on focus or tap.
        /// </summary>
        private void doorno_Focused(object sender, FocusEventArgs e)
        {
            doorno.HeightRequest = 55;
        }

        private void doorno_Unfocused(object sender, FocusEventArgs e)
        {
            // The entry shrinks back to 20 only when it is null or empty, so a filled entry stays
            // expanded.
            if (doorno.Text == null || doorno.Text == "")
            {
                doorno.HeightRequest = 20;
            }
        }

        private void street_Focused(object sender, FocusEventArgs e)
        {
            street.HeightRequest = 55;
        }

        private void street_Unfocused(object sender, FocusEventArgs e)
        {
            if (street.Text == null || street.Text == "")
            {
                street.HeightRequest = 20;
            }
        }

        private void locality_Focused(object sender, FocusEventArgs e)
        {
            locality.HeightRequest = 55;
        }

        private void locality_Unfocused(object sender, FocusEventArgs e)
        {
            if (locality.Text == null || locality.Text == "")
            {
                locality.HeightRequest = 20;
            }
        }

        private void othname_Focused(object sender, FocusEventArgs e)
        {
            othname.HeightRequest = 55;
        }

        private void othname_Unfocused(object sender, FocusEventArgs e)
        {
            if (othname.Text == null || othname.Text == "")
            {
                othname.HeightRequest = 20;
            }
        }

        /// <summary>
        /// These tap handlers expand the same entries their focus handlers do, without moving
        /// focus.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            othname.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            doorno.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            street.HeightRequest = 55;
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            locality.HeightRequest = 55;
        }
    }


}

/*
 * Loads one user's order details from an HTTP service and shows them on a page, with a map of the
 * pickup and delivery points. The constructor stores the user name and the location and category
 * values, then starts poporddet without awaiting it. poporddet fills the labels from the first
 * record returned, shows or hides the pickup and delivery status sections, and adds a map with
 * pins and a line. The buttons pass the stored values on unchanged to the pages they open. Phone
 * images keep their numbers in AutomationId, and the tap handler dials them.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Orddeldet : ContentPage
    {
        public string UserIDH { get; set; }
        public string regidh { get; set; }

        public string lath { get; set; }
        public string longth { get; set; }
        public string addressh { get; set; }
        public string mcategoryh { get; set; }
        public string ordnoh { get; set; }
        /// <summary>
        /// The fields are assigned before poporddet because the request reads UserIDH. Since
        /// poporddet runs asynchronously, the page can appear before the labels are filled.
        /// </summary>
        public Orddeldet(string uname, string ordno,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            ordnoh = ordno;
            this.poporddet();
        }
        private void UserImageButton_Clicked(object sender, EventArgs e)
        {
            // An empty user name opens the login page, and any other value opens the profile page,
            // both with the same location and category values.
            if (UserIDH == "")
            {
                Navigation.PushAsync(new LoginPage(UserIDH,lath.ToString(),longth.ToString(),mcategoryh));
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH,lath,longth,mcategoryh));
            }
        }
        /// <summary>
        /// Any failure in the request, the JSON parsing or the coordinate parsing is caught here
        /// and shown as an alert, so it does not escape this async void method.
        /// </summary>
        private async void poporddet()
        {
            try
            {
                    var client = new HttpClient(new HttpClientHandler());
                    // The user name is escaped so spaces or an ampersand cannot break the query
                    // string, so "a b" is sent as "a%20b". A null name is sent as an empty
                    // parameter.
                    var json = await client.GetStringAsync("http://ordersvc.example:42143/items/getrecordinfo?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                    var data = JsonConvert.DeserializeObject<List<Getrecordinfo>>(json);
                    // A null or empty result leaves the labels as they are and adds no map.
                    if(data!=null)
                    if (data.Count != 0)
                    {
                            ordet.Text = "ORDER #" + data[0].ordernumber;
                            // The time comes from the device clock at load time, not from the
                            // record, for example "14:05:09 | 250".
                            itemdet.Text = DateTime.Now.ToString("HH:mm:ss")+" | "+ data[0].finalpayable;
                            deltoname.Text = data[0].delto;
                            deltoadd.Text = data[0].deladd;
                        // A non-empty pickup message shows the pickup section, with the entity
                        // name wrapped in b tags ahead of the message.
                        if (data[0].delrestmes!="")
                        {
                            disreststa.IsVisible = true;
                            pickname.Text = "<b>"+data[0].entityname+"</b>" + data[0].delrestmes;
                        }
                        else
                        {
                            disreststa.IsVisible = false;
                        }
                        if (data[0].deldelmes != "")
                        {
                            disdelsta.IsVisible = true;
                            delbyname.Text = "<b>"+data[0].delby+ "</b>" + data[0].deldelmes;
                        }
                        else
                        {
                            disdelsta.IsVisible = false;
                        }
                            // AutomationId holds the phone numbers that
                            // TapGestureRecognizer_Tapped later reads to place a call.
                            restphone.AutomationId = data[0].restphone;
                            delphone.AutomationId = data[0].delphone;
                            var map = new Map();
                            var test = new Xamarin.Forms.GoogleMaps.Geocoder();
                            showmaplayout.Children.Add(map);
                            // There are three map cases. A pickup message alone centres on the
                            // pickup point with one pin. Both messages draw a line between two
                            // pins. Otherwise the map is left empty at its default region.
                            if (data[0].delrestmes != "" && data[0].deldelmes=="")
                            {
                                // picklatlong is expected as "lat,long" with dot decimals, parsed
                                // with the invariant culture, so "12.97,77.59" gives (12.97,
                                // 77.59) on any device locale. A value without a comma throws and
                                // ends in the alert.
                                string[] latlongpick = data[0].picklatlong.Split(',');
                                map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                new Position(Convert.ToDouble(latlongpick[0], CultureInfo.InvariantCulture), Convert.ToDouble(latlongpick[1], CultureInfo.InvariantCulture)), Distance.FromMiles(0.2)));
                                var pin = new Pin
                                {
                                    Label = "Your Location",
                                    Type = PinType.Place,
                                    Position = new Position(Convert.ToDouble(latlongpick[0], CultureInfo.InvariantCulture), Convert.ToDouble(latlongpick[1], CultureInfo.InvariantCulture))
                                };
                                map.Pins.Add(pin);
                            }
                          if (data[0].delrestmes != "" && data[0].deldelmes!="")
                            {
                                string[] latlongpick = data[0].picklatlong.Split(',');
                                string[] latlongdel = data[0].dellatlong.Split(',');
                                var rest = new Pin
                                {
                                    Label = "Pickup Location",
                                    Type = PinType.Place,
                                    Position = new Position(Convert.ToDouble(latlongpick[0], CultureInfo.InvariantCulture), Convert.ToDouble(latlongpick[1], CultureInfo.InvariantCulture))
                                };
                                var del = new Pin
                                {
                                    Label = "Delivery Location",
                                    Type = PinType.Place,
                                    Position = new Position(Convert.ToDouble(latlongdel[0], CultureInfo.InvariantCulture), Convert.ToDouble(latlongdel[1], CultureInfo.InvariantCulture))
                                };

                                string lat1, lat2, long1, long2;
                                lat1 = latlongpick[0];
                                long1 = latlongpick[1];
                                lat2 = latlongdel[0];
                                long2 = latlongdel[1];
                                // The line is straight from pickup to delivery and does not follow
                                // roads.
                                var polyline = new Xamarin.Forms.Maps.Polyline
                                {
                                    StrokeColor = Color.Orange,
                                    StrokeWidth = 8
                                };

                                polyline.Geopath.Add(new Position(Convert.ToDouble(lat1, CultureInfo.InvariantCulture), Convert.ToDouble(long1, CultureInfo.InvariantCulture)));
                                polyline.Geopath.Add(new Position(Convert.ToDouble(lat2, CultureInfo.InvariantCulture), Convert.ToDouble(long2, CultureInfo.InvariantCulture)));
                                map.MapElements.Add(polyline);
                                // The view centres on the delivery point with a 0.2-mile radius,
                                // so a pickup point farther away can fall outside it.
                                map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                 new Position(Convert.ToDouble(lat2, CultureInfo.InvariantCulture), Convert.ToDouble(long2, CultureInfo.InvariantCulture)), Distance.FromMiles(0.2)));
                                map.Pins.Add(rest);
                                map.Pins.Add(del);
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
            // Returns to the main page with the same user, location and category.
            Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
  
        }

        private void Help_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Syrovia.Help(UserIDH, lath, longth, mcategoryh));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender must be an Image whose AutomationId holds the number, for example "12345"
            // becomes "tel:12345".
            string text = (sender as Image).AutomationId;
            Launcher.OpenAsync(new Uri("tel:" + text));
        }
    }
}

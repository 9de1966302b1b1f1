/*
 * Resolves the user's delivery location, fills a cart summary and a current-order banner from JSON
 * HTTP endpoints, and routes taps to other pages. showloc maps the device id to a user id. It then
 * takes the user's first saved address, or falls back to the last known device position
 * reverse-geocoded to a postal code, and passes the coordinates to getrest. OnAppearing starts a
 * ten-second timer that advances the LV carousel and, for a non-empty UserIDH, calls getcartsum,
 * which then awaits poporddet; OnDisappearing disposes the timer. Most navigations forward lath,
 * longth and the current mcategoryh so the next page keeps the same position and category.
 */
using Syrovia.Models;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Syrovia
{
    public partial class MainPage : ContentPage
    {
        private async void showloc()
        {
            try
            {
                // The device id is the key the valcook endpoint uses to look up the user bound to
                // this device.
                var identifier = CrossDeviceInfo.Current.Id;

                HttpClientHandler clienthttp = new HttpClientHandler();
                HttpClient client = new HttpClient(clienthttp);
                var content = await client.GetStringAsync("http://delivery.example:42143/items/valcook?uname=" + identifier);
                // The response is a JSON array and only the first element's RESULT is read; an
                // empty string stops the whole lookup, so no labels change and getrest is not
                // called.
                var valres = JsonConvert.DeserializeObject<List<Valresult>>(content);
                if (valres[0].RESULT != "")
                {
                    UserIDH = valres[0].RESULT;
                    if (UserIDH != null)
                    {
                        // The user's saved addresses; only the first one is used as the current
                        // delivery address.
                        var addresscontent = await client.GetStringAsync("http://delivery.example:42143/items/address_user_cart?UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                        var addresses = JsonConvert.DeserializeObject<List<Addressuser>>(addresscontent);
                        if (addresses.Count > 0)
                        {
                            // The location name assigned here is replaced a few statements below
                            // by the pincode text, so the pincode is what stays on screen.
                            curloc.Text = addresses[0].last_location;
                            // Invariant culture makes a stored "12.97" parse as 12.97 even on
                            // devices whose locale uses a comma as the decimal separator.
                            lath = Convert.ToDouble(addresses[0].last_latitude, CultureInfo.InvariantCulture);
                            longth = Convert.ToDouble(addresses[0].last_longitude, CultureInfo.InvariantCulture);
                            curloc.Text = "Delivered to :" + addresses[0].last_pincode;
                            Models.userpincode.pincode = addresses[0].last_pincode;
                            // Coordinates are formatted back with invariant culture so getrest
                            // receives the same dot-separated form that was parsed.
                            getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // Fallback when the user has no saved address; this returns the cached
                            // fix, which may be null, in which case nothing is shown and getrest
                            // is not called.
                            Location location = await Geolocation.GetLastKnownLocationAsync();
                            if (location != null)
                            {
                                lath = location.Latitude;
                                longth = location.Longitude;

                                // Reverse geocoding turns the coordinates into placemarks; only
                                // the first is used, and with none the labels and getrest are
                                // skipped.
                                IEnumerable<Placemark> placemarks = await Geocoding.GetPlacemarksAsync(lath, longth);
                                Placemark placemark = placemarks?.FirstOrDefault();

                                if (placemark != null)
                                {
                                    curloc.Text = "Delivered to :" + placemark.PostalCode;
                                    loct.Text = placemark.SubAdminArea;
                                    // Same shared pincode field the saved-address branch writes,
                                    // so later pages see the pincode from whichever branch ran.
                                    userpincode.pincode = placemark.PostalCode;
                                    getrest(lath.ToString(CultureInfo.InvariantCulture), longth.ToString(CultureInfo.InvariantCulture));
                                }
                            }
                        }
                    }
                }
            }
            catch (FeatureNotSupportedException ex)
            {
                // All three handlers show the same alert; the specific catches must stay above the
                // general one, because C# rejects a catch that an earlier catch already covers.
                await this.DisplayAlert("Faild", ex.Message, "OK");
            }
            catch (PermissionException ex)
            {
                await this.DisplayAlert("Faild", ex.Message, "OK");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private void additem_Clicked(object sender, EventArgs e)
        {
            // Coordinates are formatted with the current culture here, unlike the invariant
            // formatting used for getrest.
            Navigation.PushAsync(new Additem(UserID.Text, lath.ToString(), longth.ToString(), mcategoryh));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SearchList(UserID.Text, lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            try
            {
                HttpClientHandler clienthttp = new HttpClientHandler();
                HttpClient client = new HttpClient(clienthttp);
                // Checks whether the cart's restaurant, identified by the regid label, is
                // accepting orders before opening the cart.
                var chkreg = await client.GetStringAsync("http://delivery.example:42143/items/restopen?regid=" + regid.Text);
                var valres = JsonConvert.DeserializeObject<List<Valresult>>(chkreg);
                if (valres[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    // A closed restaurant sends the user to a fresh MainPage built from UserIDH,
                    // while the open path below passes UserID.Text.
                    await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                    return;
                }
                else
                {
                    await Navigation.PushAsync(new Cart(UserID.Text, regid.Text, "", lath.ToString(), longth.ToString(), mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Only a StackLayout sender is handled; any other sender makes the method do nothing.
            Xamarin.Forms.StackLayout layout = sender as Xamarin.Forms.StackLayout;
            string reststatus = "";
            string identifier = CrossDeviceInfo.Current.Id;

            if (layout != null)
            {
                // The tapped layout carries the restaurant name in AutomationId, and its labels
                // carry the id and status, found by StyleId prefix, so "regid7" matches "regid".
                var restname = layout.AutomationId;
                string regidh = "";
                foreach (Xamarin.Forms.View child in layout.Children)
                {
                    if (child is Xamarin.Forms.Label)
                    {
                        var text = (child as Xamarin.Forms.Label).Text;
                        var styleid = (child as Xamarin.Forms.Label).StyleId;
                        if (styleid.StartsWith("regid"))
                        {
                            regidh = text;
                        }
                        if (styleid.StartsWith("reststa"))
                        {
                            reststatus = text;
                        }
                    }
                }
                HttpClientHandler clienthttp = new HttpClientHandler();
                HttpClient client = new HttpClient(clienthttp);
                // A status containing "Closed" opens ClosedItem directly, without recording a
                // recent search.
                if (reststatus.Contains("Closed"))
                {
                    await Navigation.PushAsync(new ClosedItem(restname, regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                    return;
                }
                else
                {
                    try
                    {
                        // The tap is recorded as a recent search before ItemsNew opens; because
                        // both share this try, a failed request shows an alert and skips the
                        // navigation.
                        var content = await client.GetStringAsync("http://delivery.example:42143/items/recentsearchupd?regid=" + regidh + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(restname ?? "") + "&cookid=" + identifier + "&uname=" + Uri.EscapeDataString(UserIDH ?? ""));

                        var results = JsonConvert.DeserializeObject<List<Valresult>>(content);
                        await Navigation.PushAsync(new ItemsNew(restname, regidh, UserIDH, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    catch (Exception ex)
                    {
                        await DisplayAlert("Faild", ex.Message, "OK");
                    }
                }

            }
        }

        private async void Homebutton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Menutypes(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void Foodbutton_Clicked(object sender, EventArgs e)
        {
            // Each category button opens a new MainPage with a fixed category instead of the
            // current mcategoryh.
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

        protected override void OnAppearing()
        {
            // AutoReset makes the timer fire every 10 seconds until disposed; Elapsed runs off the
            // UI thread, which is why the handler marshals to the main thread.
            timer = new System.Timers.Timer(TimeSpan.FromSeconds(10).TotalMilliseconds)
            {
                AutoReset = true,
                Enabled = true

            };
            timer.Elapsed += Timer_Elapsed;
            // The cart summary loads only for a known user; null and empty ids both skip it.
            if (UserIDH != null)
            {
                if (UserIDH != "")
                {
                    getcartsum();
                }
            }
        }

        public async void getcartsum()
        {
            try
            {
                HttpClientHandler clienthttp = new HttpClientHandler();
                HttpClient client = new HttpClient(clienthttp);

                // Returns one row per cart for this user and main category.
                var content = await client.GetStringAsync("http://delivery.example:42143/items/getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "")+ "&mcategory=" + mcategoryh); //itemcountoforder
                var valres = JsonConvert.DeserializeObject<List<Getordcartsum>>(content);
                if (valres.Count > 0)
                {
                    // Every row with a positive count writes the same labels, and a zero row hides
                    // the frames, so the final state depends on row order; rows with counts 3 then
                    // 0 end hidden.
                    for (int i = 0; i < valres.Count; i++)
                    {
                        var cartsum = valres[i];
                        // noofitems is a string; "2" converts to 2, and a non-numeric value throws
                        // into the catch below.
                        if (Convert.ToInt32(cartsum.noofitems) > 0)
                        {
                            regid.Text = cartsum.regid;
                            cotsumframe.IsVisible = true;
                            cartitem.Text = cartsum.noofitems;
                            // The plural text is only set for more than one item; with exactly
                            // one, itemsadd keeps whatever text it already had.
                            if (Convert.ToInt32(cartsum.noofitems) > 1)
                            {
                                itemsadd.Text = " Items added";
                            }
                            resturent.Text = cartsum.resturent;
                        }
                        else
                        {
                            cotsumframe.IsVisible = false;
                            // botframe is only hidden here, never shown.
                            botframe.IsVisible = false;
                        }
                    }
                }
                else
                {
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;
                }
                // Awaited inside the try, so order-banner failures surface through the same alert.
                await poporddet();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        protected override void OnDisappearing()
        {
            // Disposing stops the ticks; the next OnAppearing builds a new timer.
            timer?.Dispose();
            base.OnDisappearing();
        }
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The carousel position must change on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Cycles the carousel and wraps after totoff; with totoff 3 the positions go 0, 1,
                // 2, 3, 0.
                if (LV.Position == totoff)
                {
                    LV.Position = 0;
                }
                else
                {
                    LV.Position = LV.Position + 1;
                }
            });
        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPlace("", UserIDH, "", lath.ToString(), longth.ToString(), mcategoryh));
        }

        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            HttpClientHandler clienthttp = new HttpClientHandler();
            HttpClient client = new HttpClient(clienthttp);
            // The request runs only after the user answers Yes.
            bool answer = await DisplayAlert("Alert!", "Do you want to remove this cart ?", "Yes", "No");
            if (answer == true)
            {
                try
                {
                    // After a successful request both frames are hidden whatever the response
                    // contains; on failure they stay visible.
                    var chkexist = await client.GetStringAsync("http://delivery.example:42143/items/addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
                    var valres = JsonConvert.DeserializeObject<List<Valresult>>(chkexist);
                    cotsumframe.IsVisible = false;
                    botframe.IsVisible = false;
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        private async void offrestclick(object sender, EventArgs e)
        {
            Xamarin.Forms.StackLayout stack = sender as Xamarin.Forms.StackLayout;
            // The tapped layout's AutomationId holds a regid; empty opens the general offers page,
            // otherwise that restaurant's items.
            var regidh = stack.AutomationId;
            if (regidh == "")
            {
                await Navigation.PushAsync(new Offerven( UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else
            {
                await Navigation.PushAsync(new ItemsNew("", regidh, UserIDH, "Rest", lath.ToString(), longth.ToString(), mcategoryh));
            }
        }
        /// <summary>
        /// Shows the first order record in the banner and keeps its number in Ordnoh for the
        /// order-details tap.
        /// </summary>
        private async Task poporddet()
        {
            HttpClientHandler clienthttp = new HttpClientHandler();
            HttpClient client = new HttpClient(clienthttp);

            var content = await client.GetStringAsync("http://delivery.example:42143/items/getrecordinfo?uname=" + Uri.EscapeDataString(UserIDH ?? ""));
            var recinfo = JsonConvert.DeserializeObject<List<Getrecordinfo>>(content);
            // A JSON body of null deserializes to null, so both null and an empty list hide the
            // banner.
            if (recinfo == null || recinfo.Count == 0)
            {
                orddet.IsVisible = false;
            }
            else
            {
                orddet.IsVisible = true;
                dustatus.Text = recinfo[0].ustatus;
                dumessage.Text = recinfo[0].umessage;
                Ordnoh = recinfo[0].ordernumber;
            }
        }

        private async void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            // Uses the order number stored by the last poporddet run; before any run it holds
            // whatever Ordnoh was set to elsewhere.
            await Navigation.PushAsync(new Orddeldet(UserIDH, Ordnoh, lath.ToString(), longth.ToString(), mcategoryh));
        }

        private void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Help(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        public async void popcnt(string lat, string tlong)
        {
            // Stays empty when the request fails or returns no rows, so the header is then
            // blanked.
            var pcount = "";
            try
            {
                HttpClientHandler clienthttp = new HttpClientHandler();
                HttpClient client = new HttpClient(clienthttp);

                var content = await client.GetStringAsync("http://delivery.example:42143/items/getrestcnt?lat=" + lat + "&tlong=" + tlong + "&mcategory=" + mcategoryh);
                var results = JsonConvert.DeserializeObject<List<Valresult>>(content);
                if (results == null || results.Count == 0)
                {
                    // An empty result hides the order banner and leaves pcount empty.
                    orddet.IsVisible = false;
                }
                else
                {
                    pcount = results[0].RESULT;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
            // Runs after the catch as well, so a failed request still writes an empty header; Food
            // and Meat show Category, General Store hides it, and any other category leaves both
            // untouched.
            if(mcategoryh== "Food")
            {
                thead.Text = pcount;
                Category.IsVisible = true;
            }
            if (mcategoryh == "Meat")
            {
                thead.Text = pcount;
                Category.IsVisible = true;
            }
            if (mcategoryh == "General Store")
            {
                thead.Text = pcount;
                Category.IsVisible = false;
            }
        }
    }
}

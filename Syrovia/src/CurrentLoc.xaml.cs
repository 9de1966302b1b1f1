/*
 * Reads the device's last known location, turns it into an address for the curloc label, and asks
 * a web service for a user identifier tied to this device's id. If an identifier comes back and an
 * address was found, it saves the address and coordinates to the service. It then opens MainPage
 * with "Food". If no identifier comes back, MainPage opens with an empty user id. Any exception
 * ends the attempt with an alert, and the page stays where it is.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentLoc : ContentPage
    {
        /// <summary>
        /// Filled from the lookup's RESULT field and passed on to MainPage.
        /// </summary>
        public string UserIDH { get; set; }
        public double lath { get; set; }
        public double longth { get; set; }
        public CurrentLoc()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // showloc is async void, so the constructor returns once its first await yields. The
            // page can show before location lookup and navigation finish, and because no caller
            // can observe its exceptions, it catches them itself.
            showloc();
        }
        private async void showloc()
        {
            try
            {
                Xamarin.Forms.Maps.Geocoder geoCoder = new Xamarin.Forms.Maps.Geocoder();
                // Returns a cached fix and can be null; in that case nothing further runs and the
                // page stays as it is.
                var location = await Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                if (location != null)
                {
                    var position = new Xamarin.Forms.Maps.Position(location.Latitude, location.Longitude);
                    IEnumerable<string> possibleAddresses = await geoCoder.GetAddressesForPositionAsync(position);
                    // FirstOrDefault gives null when the geocoder finds no address, leaving curloc
                    // empty, which later skips the save request and goes straight to MainPage.
                    var address = possibleAddresses.FirstOrDefault();
                    curloc.Text = address;
                    // These strings use the current culture, unlike the invariant ones sent when
                    // saving: under a comma-decimal culture, 33.5 reaches MainPage as "33,5" but
                    // is sent as "33.5".
                    string lat = location.Latitude.ToString();
                    string longt = location.Longitude.ToString();
                    var uname = CrossDeviceInfo.Current.Id;
                    HttpClientHandler clientHandler = new HttpClientHandler();
                    HttpClient client = new HttpClient(clientHandler);
                    try
                    {

                        // Only FeatureNotSupportedException is caught here; a network error, bad
                        // JSON or an empty list (signininfo[0] then throws
                        // ArgumentOutOfRangeException) falls through to the outer handlers.
                        var json = await client.GetStringAsync("http://api.example:42143/items/valcook?uname=" + uname);
                        var signininfo = JsonConvert.DeserializeObject<List<Valresult>>(json);
                        // An empty RESULT means no user for this device, so MainPage opens with an
                        // empty id; a null RESULT passes this test and is handled by the null
                        // check below.
                        if (signininfo[0].RESULT != "")
                        {
                            UserIDH = signininfo[0].RESULT;
                                if (UserIDH != null)
                                {
                                if (!String.IsNullOrEmpty(curloc.Text))
                                {
                                    // Address and user id are escaped, and coordinates are
                                    // formatted with the invariant culture so the decimal
                                    // separator is always a period.
                                    var curlocs = await client.GetStringAsync("http://api.example:42143/rest/Saveaddress?address=" + Uri.EscapeDataString(curloc.Text) + "&lath=" + location.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&longth=" + location.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&UserIDH=" + Uri.EscapeDataString(UserIDH ?? ""));
                                    var tstatus = JsonConvert.DeserializeObject<List<InsertExec>>(curlocs);
                                    // Every entry whose Success is "1" waits and pushes MainPage;
                                    // the first entry with any other value shows an alert and
                                    // stops the loop, and an empty list navigates nowhere.
                                    for (int i = 0; i < tstatus.Count; i++)
                                    {
                                        if (tstatus[i].Success == "1")
                                        {
                                            
                                            await Task.Delay(2000);
                                            await Navigation.PushAsync(new MainPage(UserIDH, lat, longt,"Food"));
                                        }
                                        else
                                        {
                                            await DisplayAlert("Notification", "Error", "Ok");
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    await Task.Delay(2000);
                                    await Navigation.PushAsync(new MainPage(UserIDH, lat, longt,"Food"));
                                }
                            }
                            else
                            {
                                await Task.Delay(2000);
                                await Navigation.PushAsync(new MainPage("", lat, longt,"Food"));
                            }
                        }
                        else
                        {
                            await Task.Delay(2000);
                            await Navigation.PushAsync(new MainPage("", lat, longt, "Food"));
                        }
                    }
                    catch (FeatureNotSupportedException fnsEx)
                    {
                        await DisplayAlert("Faild", fnsEx.Message, "OK");
                        return;
                    }
                }
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Each handler shows the exception message and returns, leaving this page in
                // place.
                await DisplayAlert("Faild", fnsEx.Message, "OK");
                return;
            }
            catch (PermissionException pEx)
            {
                await DisplayAlert("Faild", pEx.Message, "OK");
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
                return;
            }
        }
    }
}

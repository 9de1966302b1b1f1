/*
 * Login screen that first tries to resume a session by sending this device's id to the server, and
 * goes straight to the main page if the server returns a non-empty result for it. Otherwise the
 * user types a phone number or email address and taps send. The server first says whether that
 * user exists: unknown users go to registration, and known users get a one-time code created
 * against the device id, then sent by email through the server or by SMS through a gateway, before
 * the Auth page opens. Latitude, longitude and category strings are only carried through to
 * whichever page comes next.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Values from the constructor, kept only to forward unchanged to MainPage, userreg and
        /// Auth.
        /// </summary>
        public string lath { get; set; }
        public string longth { get; set; }

        public string mcategoryh { get; set; }
        public LoginPage(string tphone,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            loginname.Text = tphone;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // keeplogin is async void and not awaited, so the constructor returns first and the
            // page can show briefly before any automatic navigation.
            keeplogin();

        }

        public async void keeplogin()
        {
            // The device id is the session key here; the same id is sent with the OTP creation
            // requests in sendotp.
            var cookid = CrossDeviceInfo.Current.Id;
            HttpClientHandler handler = new HttpClientHandler();
            HttpClient client = new HttpClient(handler);
            try
            {
                var xloginresult = await client.GetStringAsync("http://appvendor.example:42143/items/valcook?uname=" + cookid);
                List<Valresult> loginresult = JsonConvert.DeserializeObject<List<Valresult>>(xloginresult);
                // Only the first entry is read; an empty list or empty RESULT leaves the user on
                // this page to log in manually.
                if (loginresult.Count > 0 && loginresult[0].RESULT != "")
                {
                    await Navigation.PushAsync(new MainPage(loginresult[0].RESULT, lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                // Network failures, non-success HTTP statuses and JSON errors all end here, and
                // the page stays open.
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }

        async void sendotp(System.Object sender, EventArgs e)
        {
            var cookid = CrossDeviceInfo.Current.Id;
            var otp = "";
            HttpClientHandler handler1 = new HttpClientHandler();
            HttpClient client = new HttpClient(handler1);
            try
            {
                // A null entry is sent as an empty value; the text is escaped so characters such
                // as '+' or '@' reach the server intact.
                var uservalidation = await client.GetStringAsync("http://appvendor.example:42143/items/valuser?phone=" + Uri.EscapeDataString(loginname.Text ?? ""));

                List<Valresult> uservalidationresult = JsonConvert.DeserializeObject<List<Valresult>>(uservalidation);
                // "0" means the user is not registered; any other value continues to OTP delivery.
                // An empty reply list throws here and is reported by the alert.
                if (uservalidationresult[0].RESULT == "0")
                {
                    await Navigation.PushAsync(new userreg(loginname.Text, lath, longth) { mcategoryh = mcategoryh });
                }
                else
                {
                // An '@' anywhere in the text picks the email route; anything else is treated as a
                // phone number.
                if (loginname.Text.Contains("@") == true)
                {
                    var xsendotp = await client.GetStringAsync("http://appvendor.example:42143/items/crotpem?uname=" + Uri.EscapeDataString(loginname.Text) + "&cookid=" + cookid);
                    List<Valresult> otplist = JsonConvert.DeserializeObject<List<Valresult>>(xsendotp);
                    // If several entries come back, the last RESULT wins; an empty list leaves otp
                    // as an empty string.
                    foreach (var result in otplist)
                    {
                        otp = result.RESULT;
                    }
                    var bodyh = "Dear User, Your OTP is " + otp + " . Valid for 10 minutes. Please do not share this OTP. Regards Appvendor Team";
                    var xreg = await client.GetStringAsync("http://appvendor.example:42143/items/sendemail?remail=" + Uri.EscapeDataString(loginname.Text) + "&bodyh=" + bodyh + "&subjecth=One Time Password (OTP) for your Syrovia Login");
                    List<Valresult> regresult = JsonConvert.DeserializeObject<List<Valresult>>(xreg);
                    await Navigation.PushAsync(new Auth(loginname.Text, lath, longth, mcategoryh));
                }
                else
                {
                        var xsendotp = await client.GetStringAsync("http://appvendor.example:42143/items/crotpphone?uname=" + Uri.EscapeDataString(loginname.Text) + "&cookid=" + cookid);
                        List<Valresult> otplist = JsonConvert.DeserializeObject<List<Valresult>>(xsendotp);
                        foreach (var result in otplist)
                        {
                            otp = result.RESULT;
                        }

                     HttpClientHandler smsHandler = new HttpClientHandler();

                        var txtApi = "YOUR_SMS_API_KEY";
                        var txtContacts = Uri.EscapeDataString(loginname.Text);
                        var txtSenderId = "YOUR_SENDER_ID";
                        var txtOTP = "Dear User, Your OTP is " + otp + " . Valid for 10 minutes. Please do not share this OTP. Regards Appvendor Team.";
                        // campaign, routeid and type are fixed gateway parameters; only the
                        // contact number is escaped.
                        var url = "https://login.easywaysms.com/app/smsapi/index.php?key=" + txtApi + "&contacts=" + txtContacts + "&senderid=" + txtSenderId + "&campaign=0&routeid=7&type=text&msg=" + txtOTP + "";
                 
                     HttpClient client3 = new HttpClient(smsHandler);
                        var xphonesendotp = await client3.GetStringAsync(url);
                    // Auth opens once the gateway answers with success, whatever its body says; an
                    // HTTP error skips navigation and shows the alert.
                    await Navigation.PushAsync(new Auth(loginname.Text, lath, longth, mcategoryh));
                }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }

        }
        void TermsandCond_Tapped(System.Object sender, System.EventArgs e)
        {
            // The launch task is not awaited, so a failure to open the link is not reported.
            Xamarin.Essentials.Launcher.TryOpenAsync("http://appvendor.example/Terms%20and%20Conditions.aspx");
        }
        void Privacy_Tapped(System.Object sender, System.EventArgs e)
        {
            Xamarin.Essentials.Launcher.TryOpenAsync("http://appvendor.example/Terms%20and%20Conditions.aspx");
        }



    }
}

/*
 * Checks a one-time code for a user identifier and, when it is accepted, opens the main page with
 * the identifier, coordinates and category this page was given. The verify handler sends the
 * identifier, the typed code and the device id to a validation endpoint and reads the first
 * result. The resend handler asks the service for a new code and sends it by email or by SMS,
 * depending on whether the identifier contains "@".
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syrovia.Models;
using Plugin.DeviceInfo;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Auth : ContentPage
    {
        /// <summary>
        /// These values are set in the constructor and passed unchanged to the next page. UserIDH
        /// serves as either an email address or a phone number.
        /// </summary>
        public string UserIDH { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public Auth(string uname,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
        }
        async void loginbt_Clicked(object sender, EventArgs e)
        {

            // With no identifier there is nothing to verify, so the user goes back to the login
            // page with an empty name and the same location and category.
            if (string.IsNullOrEmpty(UserIDH))
            {
                await Navigation.PushAsync(new LoginPage("", lath, longth, mcategoryh));

            }
            else
            {
                HttpClientHandler clientHandler = new HttpClientHandler();
                HttpClient client = new HttpClient(clientHandler);
                try
                {
                    // The device id is sent along with the code, so validation is tied to this
                    // device as well as to the user.
                    var cookid = CrossDeviceInfo.Current.Id;
                    string result = await client.GetStringAsync("http://otp-api.example:42143/items/valotp?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&otp=" + Uri.EscapeDataString(auth.Text ?? "") + "&cookid=" + cookid);
                    List<Valresult> rslt = JsonConvert.DeserializeObject<List<Valresult>>(result);
                    // Only the first element is read. An empty list throws here and, like any
                    // network or parse failure, ends in the catch below with the same alert.
                    string valotp = rslt[0].RESULT;
                    if (valotp == "VALID")
                    {
                        await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                    else
                    {
                        await DisplayAlert("Error", "Invalid Credentials", "Ok");
                    }
                }
                catch
                {
                    await DisplayAlert("Error", "Invalid Credentials", "Ok");
                }
            }
        }
        async void resubmit_Clicked(object sender, EventArgs e)
        {
           
            var cookid = CrossDeviceInfo.Current.Id;
            string otp = "";
            HttpClientHandler clientHandler = new HttpClientHandler();
            HttpClient client = new HttpClient(clientHandler);
            try
            {
                // A "@" selects the email route; any other identifier is used as the phone number.
                // Any exception, including a null identifier, reaches the final catch, which shows
                // its message.
                if(UserIDH.Contains("@"))
                {

                    string results = await client.GetStringAsync("http://otp-api.example:42143/items/crotpem?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&cookid=" + cookid);
                    List<Valresult> otplist = JsonConvert.DeserializeObject<List<Valresult>>(results);
              
                    // The loop leaves otp holding the RESULT of the last element; with an empty
                    // list it stays "".
                    for (int i = 0; i < otplist.Count; i++)
                    {
                        otp = otplist[i].RESULT;
                    }
                    string text1 = "Dear User, Your OTP is " + otp + " . Valid for 10 minutes. Please do not share this OTP. Regards Taldetia Solutions";

                    // The reply is parsed only so that a malformed response throws; its content is
                    // not used.
                    JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync("http://otp-api.example:42143/items/sendemail?remail=" + Uri.EscapeDataString(UserIDH ?? "") + "&bodyh=" + text1 + "&subjecth=One Time Password (OTP) for your Syrovia Login"));
               
                    resendotpnot.IsVisible = true;

                }
                else
                {
                    string results = await client.GetStringAsync("http://otp-api.example:42143/items/crotpphone?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&cookid=" + cookid);
                    List<Valresult> otplist = JsonConvert.DeserializeObject<List<Valresult>>(results);
                
                    for (int i = 0; i < otplist.Count; i++)
                    {
                        otp = otplist[i].RESULT;
                    }

                    // The SMS gateway is called with its own client, and the key, number, sender
                    // id and message all go in the query string.
                    HttpClientHandler clientHandlers = new HttpClientHandler();

                    string API_KEY = "YOUR_API_KEY";
                    string MSISDN = Uri.EscapeDataString(UserIDH ?? "");
                    string SENDER_ID = "YOUR_SENDER_ID";

                    string MESSAGE = "Dear User, Your OTP is " + otp + " . Valid for 10 minutes. Please do not share this OTP. Regards TaldeTia Solutions TK IND.";
                    string API_Request = "https://login.easywaysms.com/app/smsapi/index.php?key=" + API_KEY + "&contacts=" + MSISDN + "&senderid=" + SENDER_ID + "&campaign=0&routeid=7&type=text&msg=" + MESSAGE;

                    HttpClient client1 = new HttpClient(clientHandlers);
                    await client1.GetStringAsync(API_Request);

                    // The resend notice appears only if the send call returned without throwing.
                    resendotpnot.IsVisible = true;

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
    }
}

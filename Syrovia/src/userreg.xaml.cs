/*
 * Registers a new user from a page opened with an email or phone and a pair of coordinates. It
 * checks the name and a ten-character phone, then asks the backend whether the email or phone is
 * already taken. A "0" result registers the user and requests an OTP tied to this device. It then
 * texts that OTP through an SMS gateway and opens Auth with the phone, coordinates and category.
 * Errors from the HTTP calls or from parsing are shown in an alert.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class userreg : ContentPage
    {
        public string uregphoneh { get; set; }
        public string uregmeailh { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public userreg(string ureginfo,string lat,string longt)
        {
            InitializeComponent();
            lath = lat;
            longth = longt;
            if (ureginfo.Contains("@"))
            {
                uregmeailh = ureginfo;
                loginemail.Text = uregmeailh;
            }
            else
            {
                uregphoneh = ureginfo;
                loginphone.Text = uregphoneh;
            }

        }

        private async void register_Clicked(object sender, EventArgs e)
        {
            // The device identifier goes with the OTP request as cookid.
            string cookid = CrossDeviceInfo.Current.Id;
            string otp="";
            if (string.IsNullOrEmpty(loginname.Text))
            {
                await DisplayAlert("Error", "Please enter your Name", "Ok");
                loginname.Focus();
                return;
            }
            if (string.IsNullOrEmpty(loginphone.Text))
            {
                await DisplayAlert("Error", "Please enter your phone", "Ok");
                loginname.Focus();
                return;
            }
            // Exactly ten characters are required, so "98765" stops here; the characters are not
            // checked for digits.
            if (loginphone.Text.Length != 10)
            {
                await DisplayAlert("Error", "Please provide valid phone number", "Ok");
                loginname.Focus();
                return;
            }
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                // The email can be empty, and the null-coalesce gives EscapeDataString an empty
                // string instead of null.
                string chkvalemail = await client.GetStringAsync("http://api.example:42143/items/valemail?email=" + Uri.EscapeDataString(loginemail.Text ?? "") + "&phone=" + Uri.EscapeDataString(loginphone.Text));
                var valemail = JsonConvert.DeserializeObject<System.Collections.Generic.List<Models.Valresult>>(chkvalemail);
                // A row whose RESULT is "0" runs the whole registration for that row. Any other
                // value shows the duplicate alert and ends the loop.
                for (int i = 0; i < valemail.Count; i++)
                {
                    if (valemail[i].RESULT == "0")
                    {
                        string reg = await client.GetStringAsync("http://api.example:42143/items/reguser?uname=" + Uri.EscapeDataString(loginname.Text) + "&phone=" + Uri.EscapeDataString(loginphone.Text) + "&email=" + Uri.EscapeDataString(loginemail.Text ?? ""));
                        var regresult = JsonConvert.DeserializeObject<System.Collections.Generic.List<Models.Valresult>>(reg);

                        string otppost = await client.GetStringAsync("http://api.example:42143/items/crotpphone?uname=" + Uri.EscapeDataString(loginphone.Text) + "&cookid=" + cookid);
                        var otplog = JsonConvert.DeserializeObject<System.Collections.Generic.List<Models.Valresult>>(otppost);

                        // Each pass overwrites otp, so the last row's RESULT is the one sent. With
                        // no rows, otp stays empty.
                        for (int j = 0; j < otplog.Count; j++)
                        {
                        
                            otp = otplog[j].RESULT;
                       
                        }

                        HttpClientHandler smsHandler = new HttpClientHandler();
                                string key = "YOUR_SMS_API_KEY";
                                string to = Uri.EscapeDataString(loginphone.Text);
                                string id = "YOUR_SENDER_ID";
                                string msg = "Dear User, Your OTP is " + otp + " . Valid for 10 minutes. Please do not share this OTP. Regards Example Services.";
                                string url = $"https://login.easywaysms.com/app/smsapi/index.php?key={key}&contacts={to}&senderid={id}&campaign=0&routeid=7&type=text&msg={msg}";
                                HttpClient clients = new HttpClient(smsHandler);
                                string otpsend = await clients.GetStringAsync(url);
                                // The constructor does not set mcategoryh, so it holds whatever a
                                // caller assigned to the property, or null.
                                await Navigation.PushAsync(new Auth(loginphone.Text, lath, longth, mcategoryh));
                    }
                    else
                    {
                        await DisplayAlert("Error", "Email / Phone already exists", "Ok");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Network failures, non-success status codes raised by GetStringAsync, and JSON
                // parse errors all end up here and show the exception message.
                await DisplayAlert("Faild", ex.Message, "OK");
            }


        }
    }
}

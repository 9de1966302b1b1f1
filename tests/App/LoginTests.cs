// J2 log in with phone or e-mail and an OTP, J3 register, J4 terms (jobs.md), and the rules they rest on.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// Tests in the "UI" collection never run in parallel, so the backend clock moved in one test
    /// cannot change another test while it runs.
    /// </summary>
    [Collection("UI")]
    public class LoginTests
    {
        /// <summary>
        /// The logged-in home page shows these start coordinates as pincode 560034.
        /// </summary>
        internal const string Koramangala = "12.9352,77.6245";

        [Fact]
        public async Task PhoneLoginSendsTheOtpBySmsAndLogsIn()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            // user.png on the logged-out home page opens the login page.
            phone.Do("tap user.png");
            phone.Do("type loginname 9876543210");
            var s = phone.Do("tap Login");
            Assert.StartsWith("== Auth ==", s);
            // A known phone number goes straight to Auth, and the code goes out by SMS; only the
            // text before its digits is checked.
            Assert.Contains("-- sms to 9876543210: Dear User, Your OTP is ", s);

            phone.Do("type auth 000000");
            // A wrong code shows an alert and leaves the page on Auth.
            Assert.Contains("-- alert: Error / Invalid Credentials", phone.Do("tap Login"));
            phone.Do("answer Ok");
            // ReSend sends another SMS to the same number, with the notice that the code was sent
            // again.
            s = phone.Do("tap ReSend OTP");
            Assert.Contains("OTP has been sent again to please use the same to login", s);
            Assert.Contains("-- sms to 9876543210: Dear User, Your OTP is ", s);

            // With the right code, login ends on MainPage, where the menu button has replaced
            // user.png.
            phone.Do("type auth " + phone.Otp());
            s = phone.Do("tap Login");
            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("title: Delivered to :560034 | [drbt.png] | [menu.png]", s);
            // Once logged in, the home page also shows the user's order that is on its way.
            Assert.Contains("Suresh M is on the way with your order", s);
        }

        [Fact]
        public async Task EmailLoginSendsTheOtpByMailAndTheDeviceStaysLoggedIn()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname asha@example.com");
            var s = phone.Do("tap Login");
            // A login name containing an @ is treated as an e-mail, so the code goes out by mail
            // instead of SMS.
            Assert.Contains("-- email to asha@example.com: One Time Password (OTP) for your Syrovia Login / Dear User, Your OTP is ", s);
            phone.Do("type auth " + phone.Otp());
            Assert.Contains("[menu.png]", phone.Do("tap Login"));

            // The restart needs no new login, since the menu and the order still show, so the
            // login is kept on the device.
            s = phone.Restart();
            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("[menu.png]", s);
            Assert.Contains("Suresh M is on the way with your order", s);
        }

        [Fact]
        public async Task AnOtpIsGoodOnlyForItsUserAndForTenMinutes()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname 9876543210");
            phone.Do("tap Login");
            // The first user's code is read before a code is asked for the second user.
            var ashas = phone.Otp();
            // Back returns to the login page so a code can be asked for another number.
            phone.Do("back");
            phone.Do("type loginname 9123456780");
            phone.Do("tap Login");
            var ravis = phone.Otp();

            phone.Do("type auth " + ashas);
            // The first user's code, typed for the second user, is refused, so a code is good only
            // for the account it was sent to.
            Assert.Contains("Invalid Credentials", phone.Do("tap Login"));
            phone.Do("answer Ok");

            // The backend port comes from the environment when set, otherwise from the default.
            var port = Environment.GetEnvironmentVariable("SYROVIA_BACKEND_PORT") ?? "42143";
            // The proxy is turned off, so the call goes straight to the local backend.
            using (var backend = new HttpClient(new HttpClientHandler { UseProxy = false }))
                await backend.GetStringAsync("http://127.0.0.1:" + port + "/__clock?minutes=11");
            phone.Do("type auth " + ravis);
            // The second user's own code is now refused because it is 11 minutes old.
            Assert.Contains("Invalid Credentials", phone.Do("tap Login"));
            phone.Do("answer Ok");

            phone.Do("tap ReSend OTP");
            phone.Do("type auth " + phone.Otp());
            // A new code sent after the clock moved still logs in, so only the code's age caused
            // the refusal.
            Assert.StartsWith("== MainPage ==", phone.Do("tap Login"));
        }

        [Fact]
        public async Task AnUnknownPhoneRegistersAndGoesOnToTheOtp()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname 9000000001");
            var s = phone.Do("tap Login");
            // An unknown number leads to registration, with the number already in the phone field.
            Assert.StartsWith("== userreg ==", s);
            Assert.Contains("<loginphone: 9000000001>", s);

            // On the registration page, the loginname field takes the person's name.
            phone.Do("type loginname Meera Iyer");
            phone.Do("type loginemail meera@example.com");
            s = phone.Do("tap Register");
            // Registering sends a code to the new number by SMS, and from there it continues like
            // a login.
            Assert.StartsWith("== Auth ==", s);
            Assert.Contains("-- sms to 9000000001: Dear User, Your OTP is ", s);
            phone.Do("type auth " + phone.Otp());
            s = phone.Do("tap Login");
            Assert.Contains("[menu.png]", s);
            // The new user reaches the logged-in home page with the food category selected.
            Assert.Contains("[Foodiconsel.png]", s);

            // The text of both pages is joined, so the name is found wherever the profile is
            // shown.
            Assert.Contains("<username: Meera Iyer>", phone.Do("tap menu.png") + phone.Do("tap My Profile"));
        }

        [Fact]
        public async Task RegistrationChecksTheFormAsWritten()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname new@example.com");
            // An unknown e-mail leads to registration with the e-mail already filled in.
            Assert.Contains("<loginemail: new@example.com>", phone.Do("tap Login"));

            // The form is checked in this order: name, then phone present, then phone valid, with
            // one alert for each problem found.
            Assert.Contains("-- alert: Error / Please enter your Name", phone.Do("tap Register"));
            phone.Do("answer Ok");
            phone.Do("type loginname Neha");
            Assert.Contains("-- alert: Error / Please enter your phone", phone.Do("tap Register"));
            phone.Do("answer Ok");
            phone.Do("type loginphone 98765");
            // Five digits are not accepted as a phone number.
            Assert.Contains("-- alert: Error / Please provide valid phone number", phone.Do("tap Register"));
            phone.Do("answer Ok");
            phone.Do("type loginphone 9123456780");
            // A number already held by another user is refused, even when the e-mail is new.
            Assert.Contains("-- alert: Error / Email / Phone already exists", phone.Do("tap Register"));
        }

        [Fact]
        public async Task TermsAndPrivacyOpenTheBrowser()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            Assert.Contains("-- opened: http://appvendor.example/Terms%20and%20Conditions.aspx", phone.Do("tap Terms and Conditions"));
            // Both links open the same page.
            Assert.Contains("-- opened: http://appvendor.example/Terms%20and%20Conditions.aspx", phone.Do("tap Privacy Policy"));
        }

        [Fact]
        public async Task AnEmailWithAPlusRegistersLogsInAndOutAsTyped()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname meera+food@example.com");
            // The + is kept in the e-mail passed to the registration form and is not turned into a
            // space.
            Assert.Contains("<loginemail: meera+food@example.com>", phone.Do("tap Login"));
            phone.Do("type loginname Meera Iyer");
            phone.Do("type loginphone 9000000001");
            phone.Do("tap Register");
            phone.Do("type auth " + phone.Otp());
            phone.Do("tap Login");
            phone.Do("tap menu.png");
            // The profile shows the e-mail with its +, so it was stored as typed.
            Assert.Contains("<useremail: meera+food@example.com>", phone.Do("tap My Profile"));
            phone.Do("back");
            phone.Do("tap Logout");

            phone.Do("type loginname meera+food@example.com");
            // After logout, both login and resend send mail to the address with the +.
            Assert.Contains("-- email to meera+food@example.com: ", phone.Do("tap Login"));
            Assert.Contains("-- email to meera+food@example.com: ", phone.Do("tap ReSend OTP"));
            phone.Do("type auth " + phone.Otp());
            Assert.Contains("[menu.png]", phone.Do("tap Login"));
            // every page asks for the same user: the menu's cart, the cart and its bill
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap itemsview 1 Add");
            // The item added from the menu shows in the cart with quantity 1 at 240, which is also
            // the item total on the bill.
            Assert.Contains("[itemsview 1] Chicken Dum Biryani | X | 1 | ₹ 240", phone.Do("tap View Cart >"));
            Assert.Contains("Item total\n  ₹240\n", phone.Do("tap Bill Summary"));
            phone.Do("back");
            phone.Do("back");
            phone.Do("back");
            phone.Do("tap menu.png");
            // Logout from the menu goes to the login page, and a restart stays logged out.
            Assert.StartsWith("== LoginPage ==", phone.Do("tap Logout"));
            Assert.Contains("[user.png]", phone.Restart());
        }

        [Fact]
        public async Task WithoutANetworkTheLoginPagesSaySoAndKeepRunning()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap user.png");
            phone.Do("type loginname 9000000001");
            phone.Do("tap Login");
            phone.Do("type loginname Meera Iyer");
            // From here each tap makes a backend call while offline; each must show the alert and
            // leave the page usable.
            phone.Offline(true);
            Assert.Contains("-- alert: Faild / ", phone.Do("tap Register"));
            phone.Do("answer OK");
            phone.Do("back");
            phone.Do("type loginname 9876543210");
            Assert.Contains("-- alert: Faild / ", phone.Do("tap Login"));
            phone.Do("answer OK");
            phone.Offline(false);
            // With the network back, the same Login tap reaches Auth.
            Assert.StartsWith("== Auth ==", phone.Do("tap Login"));
            phone.Offline(true);
            Assert.Contains("-- alert: Faild / ", phone.Do("tap ReSend OTP"));
            phone.Do("answer OK");
            phone.Do("back");
            phone.Do("back");
            // Back on the home page, user.png also calls the backend and shows the same alert.
            Assert.Contains("-- alert: Faild / ", phone.Do("tap user.png"));
        }
    }
}

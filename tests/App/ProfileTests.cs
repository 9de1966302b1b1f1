// J20 view and edit my profile, J24 help and log out (jobs.md): the profile menu of ProfileInfo.
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// Joins the "UI" collection, whose definition turns off parallel runs: the app and the backend
    /// are one per process, so these tests must run one at a time.
    /// </summary>
    [Collection("UI")]
    public class ProfileTests
    {
        [Fact]
        public async Task MyProfileShowsAndUpdatesTheUser()
        {
            // Each test starts its own backend from its seed state and a new phone placed at the
            // Koramangala coordinates that LoginTests holds.
            await using var phone = await Session.StartAsync(LoginTests.Koramangala);
            // Logging in with the e-mail is what allows the phone number to be changed below;
            // compare the phone-number login in the next test.
            phone.LogIn("asha@example.com");
            phone.Do("tap menu.png");
            var s = phone.Do("tap My Profile");
            Assert.Contains("<username: Asha Rao>", s);
            Assert.Contains("<userphone: 9876543210>", s);
            Assert.Contains("<useremail: asha@example.com>", s);

            // Each EDIT n opens one field in the order name, phone, e-mail. Every save, even a
            // successful one, raises an alert titled "Faild" that must be answered before the next
            // tap.
            phone.Do("tap EDIT 1");
            phone.Do("type username Asha R");
            Assert.Contains("-- alert: Faild / Name updated", phone.Do("tap unameupdate"));
            phone.Do("answer OK");
            phone.Do("tap EDIT 2");
            phone.Do("type userphone 9876500000");
            Assert.Contains("-- alert: Faild / Phone number updated", phone.Do("tap phoneupdate"));
            phone.Do("answer OK");
            phone.Do("tap EDIT 3");
            phone.Do("type useremail asha.rao@example.com");
            Assert.Contains("-- alert: Faild / Email updated", phone.Do("tap emailupdate"));
            phone.Do("answer OK");

            // Leaving and reopening My Profile makes the checks read the page as shown anew, not
            // the text just typed into the edit fields.
            phone.Do("back");
            s = phone.Do("tap My Profile");
            Assert.Contains("<username: Asha R>", s);
            Assert.Contains("<userphone: 9876500000>", s);
            Assert.Contains("<useremail: asha.rao@example.com>", s);
        }

        [Fact]
        public async Task MyProfileChecksTheFieldsAsWritten()
        {
            await using var phone = await Session.StartAsync(LoginTests.Koramangala);
            // Logged in by phone number, the phone field refuses an unchanged valid number with
            // the e-mail message below.
            phone.LogIn("9876543210");
            phone.Do("tap menu.png");
            phone.Do("tap My Profile");

            phone.Do("tap EDIT 1");
            // A type command with no text leaves the field empty, which the update rejects as
            // required.
            phone.Do("type username");
            Assert.Contains("-- alert: Faild / Username is required", phone.Do("tap unameupdate"));
            phone.Do("answer OK");
            phone.Do("tap EDIT 2");
            Assert.Contains("-- alert: Faild / Please login with your email to update phone number", phone.Do("tap phoneupdate"));
            phone.Do("answer OK");
            // Five digits give the length alert instead of the e-mail one, so the 10-digit check
            // runs first: 9876543210 passes it and reaches the login check, 98765 stops at it.
            phone.Do("type userphone 98765");
            Assert.Contains("-- alert: Faild / Phone number must contain 10 numbers", phone.Do("tap phoneupdate"));
            phone.Do("answer OK");
            phone.Do("tap EDIT 3");
            phone.Do("type useremail");
            Assert.Contains("-- alert: Faild / Email is required", phone.Do("tap emailupdate"));
        }

        [Fact]
        public async Task TheMenuShowsHelpAndLogsOut()
        {
            await using var phone = await Session.StartAsync(LoginTests.Koramangala);
            phone.LogIn("9876543210");
            var s = phone.Do("tap menu.png");
            // The menu lists exactly six entries in this order, each tappable by its text.
            Assert.Contains("[menulist 1] My Profile\n  [menulist 2] Orders\n  [menulist 3] Address\n  [menulist 4] Home\n  [menulist 5] Help\n  [menulist 6] Logout", s);

            s = phone.Do("tap Help");
            Assert.Contains("For any queries or help please contact\n  Email:\n  support@helpdesk.example\n  Phone:\n  +91 00000 00000", s);

            phone.Do("back");
            s = phone.Do("tap Logout");
            // Logout returns to LoginPage with the last login id, the phone number, filled in.
            Assert.StartsWith("== LoginPage ==", s);
            Assert.Contains("<loginname: 9876543210>", s);
            // Restart reopens the app on the same phone and backend; landing on MainPage with the
            // user icon shows that the logout was kept.
            s = phone.Restart();
            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("[user.png]", s);
        }

        [Fact]
        public async Task WithoutANetworkTheProfileMenuSaysSoAndKeepsRunning()
        {
            await using var phone = await Session.StartAsync(LoginTests.Koramangala);
            phone.LogIn("9876543210");
            phone.Do("tap menu.png");
            // Going offline after the menu is open makes both Logout and reopening the menu raise
            // a "Faild" alert with no reason text checked, and the app keeps running.
            phone.Offline(true);
            Assert.Contains("-- alert: Faild / ", phone.Do("tap Logout"));
            phone.Do("answer OK");
            Assert.Contains("-- alert: Faild / ", phone.Do("tap menu.png"));
            phone.Do("answer OK");
            // Once the network is back, the same Logout reaches LoginPage.
            phone.Offline(false);
            phone.Do("back");
            Assert.StartsWith("== LoginPage ==", phone.Do("tap Logout"));
        }
    }
}

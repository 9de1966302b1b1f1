// J1: open the app and see what is delivered at my location (jobs.md J1), and NARest where nothing serves it.
using System.Globalization;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    [Collection("UI")]
    public class HomeFeedTests
    {
        [Fact]
        public async Task AtKoramangalaTheFeedShowsTheRestaurantsServingIt()
        {
            // Starts with this last known location and no log-in; the feed is read at once from
            // Text.
            await using var phone = await Session.StartAsync("12.9352,77.6245");
            var s = phone.Text;

            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("title: Delivered to :560034 | [drbt.png] | Koramangala | [user.png]", s);
            Assert.Contains("[LV 1]* (offer_spiceroute.png)", s);
            Assert.Contains("[Category 1] (biryani.png) | Biryani | (northindian.png) | North Indian", s);
            Assert.Contains("4 RESTAURANTS AROUND YOU", s);
            Assert.Contains("[restlist 1] (spiceroute.png) | Spice Route Biryani | Biryani, North Indian, Mughlai | 0.3 km |", s);
            // A closed restaurant stays in the list with a greyed image and a Closed label.
            Assert.Contains("[restlist 2] (dragonwok.png, grey) | Closed | Dragon Wok | Chinese, Thai | 0.3 km |", s);
            // The loader image must no longer show once the start has settled.
            Assert.DoesNotContain("loadernew.gif", s);

            s = phone.Do("tap storeicon.png");
            Assert.Contains("3 SHOPS AROUND YOU", s);
            Assert.Contains("[restlist 1] (kirana.png) | Koramangala Kirana |", s);
            Assert.DoesNotContain("Spice Route", s);
        }

        [Fact]
        public async Task AtWhitefieldNothingServesAndTheAppSaysSo()
        {
            await using var phone = await Session.StartAsync("12.9698,77.7500");
            var s = phone.Text;

            // With no restaurant serving the location, the app opens NARest first, showing the
            // location's pin code and area.
            Assert.StartsWith("== NARest ==", s);
            Assert.Contains("title: Delivered to :560066 | [drbt.png] | Whitefield | [user.png]", s);
            Assert.Contains("We are not there yet !", s);

            // Going back from NARest shows the home page behind it, with a count of zero.
            s = phone.Do("back");
            Assert.StartsWith("== MainPage ==", s);
            Assert.Contains("0 RESTAURANTS AROUND YOU", s);
        }

        [Fact]
        public async Task WithoutANetworkTheHomePageAndItsCartBarSaySoAndKeepRunning()
        {
            await using var phone = await Session.StartAsync("12.9352,77.6245");
            phone.LogIn("9876543210");
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap itemsview 1 Add");
            // After Restart the cart bar still shows View Cart, so the cart outlives the restart.
            Assert.Contains("View Cart >", phone.Restart());

            phone.Offline(true);
            // Offline, the cart bar's tap and the restarted home page both go through AnswerFailed
            // with the text they show.
            phone.AnswerFailed(phone.Do("tap View Cart >"));

            var s = phone.Restart();
            Assert.StartsWith("== MainPage ==", s);
            phone.AnswerFailed(s);
        }

        [Fact]
        public async Task OnAPhoneWithADecimalCommaTheSavedLocationStillFindsItsRestaurants()
        {
            // The culture is kept here and restored in finally, so later tests in the UI
            // collection do not run under de-DE.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                await using var phone = await Session.StartAsync("12.9352,77.6245");
                phone.LogIn("9876543210");
                phone.Do("tap curloc");
                phone.Do("type searchplace hsr");
                phone.Do("tap placelist 1");
                phone.Do("tap Confirm Location");

                // Switched only after HSR was chosen and saved, so the restart reads the saved
                // location under a culture that writes a decimal comma.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                var s = phone.Restart();
                Assert.StartsWith("== MainPage ==", s);
                Assert.Contains("[restlist 1] (pizzapiazza.png) | Pizza Piazza", s);
                // The first category must still find Spice Route Biryani from the saved location
                // under this culture.
                s = phone.Do("tap Category 1 biryani.png");
                Assert.Contains("[Category 1] (spiceroute.png) | Spice Route Biryani |", s);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}

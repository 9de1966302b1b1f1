// J18 search (SearchList, ItemRest, SearchAll), J6 cuisines (CatRest), J5 the Home hub (Menutypes), J19 offers
// (Offerven, offer cards, home banners), and the rules they rest on.
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// Shares the serial "UI" collection, since every test here starts the one app and backend of
    /// the process.
    /// </summary>
    [Collection("UI")]
    public class SearchOffersTests
    {
        /// <summary>
        /// Locations are "latitude,longitude" strings for Session.StartAsync. Indiranagar is the
        /// one used to show a restaurant out of reach.
        /// </summary>
        const string Koramangala = "12.9352,77.6245", Indiranagar = "12.9784,77.6408";

        [Fact]
        public async Task SearchListFindsDishesAndRestaurantsAndARecentChipRepeatsTheSearch()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            var s = phone.Do("tap Search here");
            Assert.StartsWith("== SearchList ==", s);
            // Cuisine categories appear two per row, each as image and name.
            Assert.Contains("[Category 1] (biryani.png) | Biryani | (northindian.png) | North Indian", s);

            s = phone.Do("type searchitlist dosa");
            // Results mix restaurants and dishes; the suffix "in Restaurant" or "in Dish" tells
            // which page a tap opens.
            Assert.Contains("[LV 1] (dosacorner.png) | Dosa Corner | in Restaurant", s);
            Assert.Contains("[LV 2] (dosa.png) | Masala Dosa | in Dish", s);

            // A dish result opens ItemRest, the restaurants that serve it, with rating and their
            // other dishes such as Rava Dosa.
            s = phone.Do("tap LV 2");
            Assert.StartsWith("== ItemRest ==", s);
            Assert.Contains("Dosa Corner\n  (rating.png)\n  4.3", s);
            Assert.Contains("Rava Dosa", s);

            phone.Do("back");
            phone.Do("tap Search here");
            // The earlier search text "dosa" is now a recent chip, and tapping it goes straight to
            // the same ItemRest page.
            s = phone.Do("tap dosa");
            Assert.StartsWith("== ItemRest ==", s);
            Assert.Contains("Rava Dosa", s);

            phone.Do("back");
            phone.Do("tap Search here");
            phone.Do("type searchitlist spice");
            // A restaurant result opens its menu on ItemsNew instead.
            s = phone.Do("tap LV 1");
            Assert.StartsWith("== ItemsNew ==", s);
            Assert.Contains("Spice Route Biryani", s);
        }

        [Fact]
        public async Task AClosedRestaurantAlertsAndADishNotServedHereOpensNARest()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap Search here");
            phone.Do("type searchitlist wok");
            var s = phone.Do("tap LV 1");
            // Dragon Wok is closed, so tapping it gives an alert rather than its menu.
            Assert.Contains("-- alert: Alert! / Currently restaurant unvailable to accept order", s);

            phone.Do("answer Ok");
            phone.Do("tap Search here");
            s = phone.Do("type searchitlist noodles");
            Assert.Contains("[LV 1] (noodles.png) | Veg Hakka Noodles | in Dish", s);
            // A dish that no restaurant serves at this location opens NARest.
            s = phone.Do("tap LV 1");
            Assert.StartsWith("== NARest ==", s);
        }

        [Fact]
        public async Task RecentSearchesAreTheLastFourNewestFirst()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            foreach (var text in new[] { "dosa", "pizza", "biryani", "paneer", "brownie" })
            {
                phone.Do("tap Search here");
                phone.Do("type searchitlist " + text);
                // Dosa and pizza take LV 2 and the others LV 1; for dosa that is the Masala Dosa
                // dish shown above.
                phone.Do("tap LV " + (text == "dosa" || text == "pizza" ? 2 : 1));
                phone.Do("back");
            }
            var s = phone.Do("tap Search here");
            // Five searches leave four chips, newest first: "dosa", the first one, has dropped
            // off.
            Assert.Contains("R E C E N T S E A R C H E S :\n  brownie\n  paneer\n  biryani\n  pizza\n  P O P U L A R", s);

            // The Chinese cuisine lists only Dragon Wok, greyed and marked Closed.
            s = phone.Do("tap Category 3 chinese.png");
            Assert.StartsWith("== CatRest ==", s);
            Assert.Contains("[Category 1] (dragonwok.png, grey) | Closed | Dragon Wok |", s);
            Assert.DoesNotContain("[Category 2]", s);
        }

        [Fact]
        public async Task ARestaurantOpenedFromACuisineIsARecentSearch()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap Category 1 biryani.png");
            // Opening a restaurant from a cuisine list also records its name as a recent search.
            Assert.StartsWith("== ItemsNew ==", phone.Do("tap Category 1 Spice Route Biryani"));
            phone.Do("tap back.png");
            Assert.Contains("R E C E N T S E A R C H E S :\n  Spice Route Biryani\n", phone.Do("tap Search here"));
        }

        [Fact]
        public async Task AwayFromThePizzeriaItsBannerIsNotShownAndItsCuisineOpensNARest()
        {
            await using var phone = await Session.StartAsync(Indiranagar);
            // From Indiranagar a single banner comes before the categories, and the pizza cuisine
            // has nothing in reach, so it opens NARest.
            Assert.Contains("[LV 1]* (offer_spiceroute.png)\n  [Category 1]", phone.Text);
            var s = phone.Do("tap Category 2 pizza.png");
            Assert.StartsWith("== NARest ==", s);
        }

        [Fact]
        public async Task TheHomeHubShowsTheOffersAndTilesAndItsSearchFindsEverything()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            // Menutypes is reached by way of the biryani cuisine, its offer LV 3 and then the home
            // icon.
            phone.Do("tap Category 1 biryani.png");
            phone.Do("tap LV 3");
            var s = phone.Do("tap homeicon.png");
            Assert.StartsWith("== Menutypes ==", s);
            // The hub carries the fresh-chicken offer, which the cuisine page below does not show,
            // and then its three tiles.
            Assert.Contains("[LV 4] Up to 11% OFF | on fresh chicken | Koramangala", s);
            Assert.Contains("(food.png)\n  (meat.png)\n  (stores.png)", s);

            s = phone.Do("tap Search");
            Assert.StartsWith("== SearchAll ==", s);
            // SearchAll groups its categories by tile, as food, meat and stores rows.
            Assert.Contains("[food 1] (biryani.png) | Biryani | (northindian.png) | North Indian", s);
            Assert.Contains("[meat 1] (chicken.png) | Chicken\n  [meat 2] (mutton.png) | Mutton\n  [meat 3] (fish.png) | Fish\n  [meat 4] (eggs.png) | Eggs", s);
            Assert.Contains("[stores 1] (fruits.png) | Fruits | (vegetables.png) | Vegetables", s);

            // Its search matches restaurants and dishes across all tiles, the meat shop included.
            s = phone.Do("type searchdet chicken");
            Assert.Contains("| Fresh Cuts Meat Shop | in Restaurant", s);
            Assert.Contains("| Chicken Dum Biryani | in Dish", s);
            // The dish page lists Pizza Piazza but not the meat shop, although that shop matched
            // the same search.
            s = phone.Do("tap Chicken Dum Biryani");
            Assert.StartsWith("== ItemRest ==", s);
            Assert.Contains("Pizza Piazza", s);
            Assert.DoesNotContain("Fresh Cuts", s);

            phone.Do("back");
            phone.Do("tap Category 1 biryani.png");
            phone.Do("tap LV 3");
            phone.Do("tap homeicon.png");
            phone.Do("tap Search");
            // The eggs category lists only the meat shop.
            s = phone.Do("tap meat 4 eggs.png");
            Assert.StartsWith("== CatRest ==", s);
            Assert.Contains("[Category 1] (freshcuts.png) | Fresh Cuts Meat Shop |", s);
            Assert.DoesNotContain("[Category 2]", s);
        }

        [Fact]
        public async Task ASchemeOfferOpensOffervenAndRestaurantOffersAndBannersOpenTheirRestaurant()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            // The delivery scheme banner is not on the main page, while the restaurant banner LV 2
            // opens Pizza Piazza's menu.
            Assert.DoesNotContain("offer_delivery_food.png", phone.Text);
            var s = phone.Do("tap LV 2");
            Assert.StartsWith("== ItemsNew ==", s);
            Assert.Contains("Pizza Piazza", s);

            phone.Do("back");
            s = phone.Do("tap Category 1 biryani.png");
            // The cuisine page carries the delivery scheme for two areas, a single restaurant, and
            // no fresh-chicken offer.
            Assert.Contains("[LV 3] Up to ₹30 OFF on delivery | at partner restaurants | Koramangala, HSR Layout", s);
            Assert.DoesNotContain("on fresh chicken", s);
            Assert.Contains("[Category 1] (spiceroute.png) | Spice Route Biryani |", s);
            Assert.DoesNotContain("[Category 2]", s);
            // The scheme offer opens Offerven with its partner restaurants only; Dosa Corner is
            // not among them.
            s = phone.Do("tap LV 3");
            Assert.StartsWith("== Offerven ==", s);
            Assert.Contains("[restlist 1] (spiceroute.png) | Spice Route Biryani |", s);
            Assert.Contains("[restlist 2] (pizzapiazza.png) | Pizza Piazza |", s);
            Assert.DoesNotContain("Dosa Corner", s);

            phone.Do("tap homeicon.png");
            phone.Do("tap Search");
            // The second image of stores row 1, vegetables, opens the grocer; the fresh-chicken
            // offer card there opens the meat shop's menu.
            s = phone.Do("tap stores 1 vegetables.png");
            Assert.StartsWith("== CatRest ==", s);
            Assert.Contains("| Green Basket Grocers |", s);
            s = phone.Do("tap on fresh chicken");
            Assert.StartsWith("== ItemsNew ==", s);
            Assert.Contains("Fresh Cuts Meat Shop", s);
        }

        [Fact]
        public async Task WithoutANetworkTheSearchCuisineOfferAndHubPagesSaySoAndKeepRunning()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            // Each page still opens under its own header after its "Faild" 502 alerts are
            // answered. The network comes back only when needed to navigate to the next page.
            phone.Offline(true);
            Assert.StartsWith("== SearchList ==", phone.AnswerFailed(phone.Do("tap Search here")));
            phone.AnswerFailed(phone.Do("type searchitlist dosa"));
            phone.Offline(false);
            phone.Do("back");
            phone.Offline(true);
            Assert.StartsWith("== CatRest ==", phone.AnswerFailed(phone.Do("tap Category 1 biryani.png")));
            phone.Offline(false);
            phone.Do("back");
            phone.Do("tap Category 1 biryani.png");
            phone.Offline(true);
            Assert.StartsWith("== Offerven ==", phone.AnswerFailed(phone.Do("tap LV 3")));
            Assert.StartsWith("== Menutypes ==", phone.AnswerFailed(phone.Do("tap homeicon.png")));
            Assert.StartsWith("== SearchAll ==", phone.AnswerFailed(phone.Do("tap Search")));
            phone.AnswerFailed(phone.Do("type searchdet chicken"));
        }
    }
}

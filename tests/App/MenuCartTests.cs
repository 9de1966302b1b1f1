// J7-J10: open a restaurant (ItemsNew, or ClosedItem when closed), search its menu, add items to the cart and change
// them (jobs.md J7-J10), with the cart rules they rest on: one restaurant per cart (replace), removal at zero, the sum.
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// The "UI" collection runs these tests one at a time, as their pages and carts rely on the
    /// shared backend.
    /// </summary>
    [Collection("UI")]
    public class MenuCartTests
    {
        /// <summary>
        /// The logged-in home page shows these start coordinates as pincode 560034.
        /// </summary>
        const string Koramangala = "12.9352,77.6245";

        /// <summary>
        /// Logs in with the first seeded number and fails the test at once unless login ends on
        /// MainPage.
        /// </summary>
        static async Task<Session> LoggedInAsync()
        {
            var phone = await Session.StartAsync(Koramangala);
            Assert.StartsWith("== MainPage ==", phone.LogIn("9876543210"));
            return phone;
        }

        [Fact]
        public async Task AnOpenRestaurantShowsItsMenuAndAChipFiltersIt()
        {
            // No login, so the Add below cannot change a cart.
            await using var phone = await Session.StartAsync(Koramangala);

            var s = phone.Do("tap restlist 1 Spice Route Biryani");
            Assert.StartsWith("== ItemsNew ==", s);
            // The header shows the restaurant's rating, its distance of 0.3 km and free delivery.
            Assert.Contains("Spice Route Biryani\n  (rating.png)\n  4.4\n  0.3 km\n  Free delivery", s);
            // ALL comes first among the chips, followed by the menu's categories.
            Assert.Contains("[Category 1] ALL\n  [Category 2] Biryani\n  [Category 3] Starters", s);
            // An item with a saving ends with the amount saved: 40 on a price of 240.
            Assert.Contains("[itemsview 1] (biryani.png) | Add | (rating.png) | Chicken Dum Biryani | Basmati rice and chicken cooked on dum, with raita | ₹240 | You saved: | ₹40", s);
            // An item without a saving ends at its price.
            Assert.Contains("[itemsview 3] (muttonbiryani.png) | Add | (rating.png) | Mutton Biryani | Tender mutton pieces in spiced basmati rice | ₹360\n", s);

            s = phone.Do("tap Category 3");
            Assert.Contains("[itemsview 1] (paneertikka.png) | Add |", s);
            // Category 3 leaves one item, renumbered as row 1.
            Assert.DoesNotContain("[itemsview 2]", s);

            // Add while logged out opens the login page instead of changing a cart.
            Assert.StartsWith("== LoginPage ==", phone.Do("tap itemsview 1 Add"));
            phone.Do("back");
            phone.Do("back");
            // Opening the restaurant added it to the recent searches.
            Assert.Contains("R E C E N T S E A R C H E S :\n  Spice Route Biryani", phone.Do("tap Search here"));
        }

        [Fact]
        public async Task AClosedRestaurantShowsItsMenuReadOnlyAndFiltersItLocally()
        {
            // Starts at the coordinates the location tests show as 560038, where the stall is the
            // first restaurant under the meat icon.
            await using var phone = await Session.StartAsync("12.9784,77.6408");
            phone.Do("tap meaticon.png");

            var s = phone.Do("tap restlist 1 Royal Mutton Stall");
            Assert.StartsWith("== ClosedItem ==", s);
            Assert.Contains("Advance Booking : Delivery Date -\n", s);
            Assert.Contains("(weareclosed.png)\n  [itemsview 1] (mutton.png) | (rating.png) | Mutton Curry Cut | Goat meat, bone-in pieces | ₹880", s);
            Assert.Contains("[itemsview 3] (chops.png) | (rating.png) | Mutton Chops | Rib chops | ₹500 | You saved: | ₹20", s);
            // A closed restaurant's menu has no Add button anywhere, and the delivery date for
            // advance booking is left blank.
            Assert.DoesNotContain("Add", s);

            s = phone.Do("type searchwtrestm KEEMA");
            // The typed text in capitals still finds the item, so case does not count.
            Assert.Contains("[itemsview 1] (keema.png) | (rating.png) | Mutton Keema", s);
            Assert.DoesNotContain("[itemsview 2]", s);
        }

        [Fact]
        public async Task TheMenuSearchAsksTheBackendPastThreeLettersAndRestoresTheListBelow()
        {
            await using var phone = await Session.StartAsync(Koramangala);
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap Category 3");

            // "dum b" is five characters, over three, so the backend searches the whole menu and
            // finds both dum biryanis even though Category 3 is selected.
            var s = phone.Do("type searchwtrest dum b");
            Assert.Contains("[itemsview 1] (biryani.png) | Add | (rating.png) | Chicken Dum Biryani", s);
            Assert.Contains("[itemsview 2] (vegbiryani.png) | Add | (rating.png) | Veg Dum Biryani", s);
            Assert.DoesNotContain("[itemsview 3]", s);

            // Three letters is not past the limit, so the list goes back to the single Category 3
            // item.
            s = phone.Do("type searchwtrest dum");
            Assert.Contains("[itemsview 1] (paneertikka.png)", s);
            Assert.DoesNotContain("[itemsview 2]", s);
        }

        [Fact]
        public async Task AddPutsTheItemInTheCartAndPlusMinusChangeItUntilItIsRemoved()
        {
            await using var phone = await LoggedInAsync();
            phone.Do("tap restlist 1 Spice Route Biryani");

            var s = phone.Do("tap itemsview 1 Add");
            // Once added, the item's Add button becomes minus, the count and plus, and the bar
            // says 1 with "Item added".
            Assert.Contains("[itemsview 1] (biryani.png) | (minus.png) | 1 | (plus.png) |", s);
            Assert.Contains("View Cart >\n  1\n  Item added", s);
            s = phone.Do("tap itemsview 1 plus.png");
            Assert.Contains("[itemsview 1] (biryani.png) | (minus.png) | 2 | (plus.png) |", s);
            // From two items on, the bar says "Items added".
            Assert.Contains("View Cart >\n  2\n  Items added", s);
            // A second item adds to the total in the bar: 2 + 1 = 3.
            Assert.Contains("View Cart >\n  3\n", phone.Do("tap itemsview 2 Add"));

            s = phone.Do("tap itemsview 1 minus.png");
            // Minus lowers the count from 2 to 1, and the bar goes from 3 to 2.
            Assert.Contains("[itemsview 1] (biryani.png) | (minus.png) | 1 | (plus.png) |", s);
            Assert.Contains("View Cart >\n  2\n", s);
            s = phone.Do("tap itemsview 2 minus.png");
            // Minus at 1 removes the item: its row shows Add again, and the bar drops to 1.
            Assert.Contains("[itemsview 2] (vegbiryani.png) | Add |", s);
            Assert.Contains("View Cart >\n  1\n", s);

            s = phone.Do("back");
            Assert.StartsWith("== MainPage ==", s);
            // The home page's cart bar shows the same count as the menu.
            Assert.Contains("View Cart >\n  1\n", s);
            // Reopening the restaurant through its image shows the quantities from the cart.
            s = phone.Do("tap restlist 1 spiceroute.png");
            Assert.Contains("[itemsview 1] (biryani.png) | (minus.png) | 1 | (plus.png) |", s);
            Assert.Contains("[itemsview 2] (vegbiryani.png) | Add |", s);
            s = phone.Do("tap itemsview 1 minus.png");
            Assert.Contains("[itemsview 1] (biryani.png) | Add |", s);
            // Removing the last item removes the cart bar.
            Assert.DoesNotContain("View Cart", s);
        }

        [Fact]
        public async Task AnItemOfAnotherRestaurantReplacesTheCartOnlyWhenConfirmed()
        {
            await using var phone = await LoggedInAsync();
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap itemsview 1 Add");
            phone.Do("back");
            phone.Do("tap restlist 3 Pizza Piazza");

            // Adding an item from another restaurant while the cart holds one asks before
            // replacing it.
            Assert.Contains("-- alert: Alert! / Already item available in cart do you want replace ?  [Yes] [No]", phone.Do("tap itemsview 1 Add"));
            var s = phone.Do("answer No");
            // No leaves the cart as it was, and the item is not added.
            Assert.Contains("[itemsview 1] (margherita.png) | Add |", s);
            Assert.DoesNotContain("(margherita.png) | (minus.png)", s);
            phone.Do("tap itemsview 2 Add");
            s = phone.Do("answer Yes");
            Assert.Contains("[itemsview 1] (margherita.png) | Add |", s);
            // Yes empties the cart and adds only the tapped item, so the bar shows 1.
            Assert.Contains("[itemsview 2] (chickenpizza.png) | (minus.png) | 1 | (plus.png) |", s);
            Assert.Contains("View Cart >\n  1\n", s);

            phone.Do("back");
            s = phone.Do("tap restlist 1 Spice Route Biryani");
            // The first restaurant's item shows Add again, but its bar still opens the cart that
            // now holds the other restaurant's item.
            Assert.Contains("[itemsview 1] (biryani.png) | Add |", s);
            Assert.StartsWith("== Cart ==", phone.Do("tap View Cart >"));

            phone.Do("back");
            phone.Do("back");
            // The item page opened from search asks the same question, and No leaves its Add
            // button in place.
            phone.Do("tap Search here");
            phone.Do("type searchitlist dosa");
            phone.Do("tap LV 2");
            phone.Do("tap Add");
            Assert.Contains("(dosa.png)\n  Add\n", phone.Do("answer No"));
        }

        [Fact]
        public async Task WithoutANetworkTheMenuPagesSaySoAndKeepRunning()
        {
            await using var phone = await LoggedInAsync();
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap itemsview 1 Add");
            phone.Do("tap View Cart >");
            phone.Offline(true);
            // Each command fails while offline, the page shows ItemsNew with the alert, and OK
            // dismisses it before the next command.
            foreach (var command in new[] { "back", "tap itemsview 2 Add", "tap itemsview 1 plus.png", "tap View Cart >", "tap Category 3" })
            {
                var s = phone.Do(command);
                Assert.StartsWith("== ItemsNew ==", s);
                Assert.Contains("-- alert: Faild / ", s);
                phone.Do("answer OK");
            }

            phone.Offline(false);
            phone.Do("back");
            // This restaurant opens as ClosedItem, which has its own cart button, checked offline
            // below.
            phone.Do("tap restlist 2 Dragon Wok");
            phone.Offline(true);
            Assert.Contains("-- alert: Faild / ", phone.Do("tap View Cart >"));
            phone.Do("answer OK");
            phone.Offline(false);
            phone.Do("back");
            phone.Offline(true);
            // Opening a closed restaurant offline still reaches ClosedItem, and the alert shows on
            // it.
            var closed = phone.Do("tap restlist 2 Dragon Wok");
            Assert.StartsWith("== ClosedItem ==", closed);
            Assert.Contains("-- alert: Faild / ", closed);
        }

        [Fact]
        public async Task TheBinEmptiesTheCartAndAClosedRestaurantTakesNoOrder()
        {
            await using var phone = await LoggedInAsync();
            phone.Do("tap restlist 1 Spice Route Biryani");
            phone.Do("tap itemsview 1 Add");
            phone.Do("back");

            var s = phone.Do("tap restlist 2 Dragon Wok");
            Assert.StartsWith("== ClosedItem ==", s);
            // The closed restaurant's page still opens the cart of the open restaurant.
            Assert.StartsWith("== Cart ==", phone.Do("tap View Cart >"));

            // a cart taken while its restaurant was open, which has closed since
            await new HttpClient().GetStringAsync("http://api.example:42143/items/addtocartord?uname=9876543210&refid=4&itemcode=DW01&quantity=1");
            // Now the cart holds an item of the closed restaurant, so View Cart refuses with an
            // alert and stays on MainPage.
            phone.Do("back");
            Assert.StartsWith("== MainPage ==", phone.Do("back"));
            Assert.Contains("-- alert: Alert! / Currently restaurant unvailable to accept order  [Ok]", phone.Do("tap View Cart >"));
            Assert.StartsWith("== MainPage ==", phone.Do("answer Ok"));

            // The bin asks first, and Yes empties the whole cart, so the bar goes away.
            Assert.Contains("-- alert: Alert! / Do you want to remove this cart ?  [Yes] [No]", phone.Do("tap delete.png"));
            Assert.DoesNotContain("View Cart", phone.Do("answer Yes"));
            s = phone.Do("tap restlist 1 Spice Route Biryani");
            // The earlier item went with the cart, so its row shows Add again.
            Assert.Contains("[itemsview 1] (biryani.png) | Add |", s);
            Assert.DoesNotContain("View Cart", s);
        }
    }
}

// J14, J15, J17: track the active order, see past orders and their bills, rate an order (jobs.md), on the seed's
// orders of Asha (#1001 delivered, #1002 on its way) and on one placed the way the checkout page places it.
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// Tests in the "UI" collection run one at a time, so the order placed in one test is not
    /// created while another test is running.
    /// </summary>
    [Collection("UI")]
    public class OrdersTests
    {
        /// <summary>
        /// Starts at the start coordinates and logs in with the given number, without checking
        /// which page the login ends on.
        /// </summary>
        static async Task<Session> LoggedIn(string phoneNumber)
        {
            var phone = await Session.StartAsync("12.9352,77.6245");
            phone.LogIn(phoneNumber);
            return phone;
        }

        [Fact]
        public async Task TheBannerTracksTheOrderOnItsWayAndCallsThePartner()
        {
            await using var phone = await LoggedIn("9876543210");
            // After login, the home page banner shows the order that is on its way.
            Assert.Contains("(ordercomp.png)\n  On the way\n  Suresh M is on the way with your order", phone.Text);

            var s = phone.Do("tap On the way");
            Assert.StartsWith("== Orddeldet ==", s);
            // The time in the title changes from run to run, so a pattern checks its shape while
            // the total must be exactly 421.9.
            Assert.Matches(@"title: ORDER #1002 \| \d\d:\d\d:\d\d \| ₹421.9", s);
            // The route runs from the restaurant's pin to the delivery pin, as a line of two
            // points.
            Assert.Contains("pin \"Pickup Location\" 12.9128,77.6452 | pin \"Delivery Location\" 12.9352,77.6245 | line of 2 points", s);
            Assert.Contains("Asha Rao\n  Flat 12B, Lakeview Apartments, 5th Cross, 80 Feet Road, Koramangala, Bengaluru, 560034", s);
            Assert.Contains("Pizza Piazza has handed over your order", s);
            Assert.Contains("Suresh M is on the way to you", s);

            // delphone opens the phone's dialer with the delivery partner's number.
            Assert.Contains("-- opened: tel:9000022222", phone.Do("tap delphone"));
        }

        [Fact]
        public async Task MyOrdersListsTheCategorysOrdersNewestFirstAndOpensTheirBills()
        {
            await using var phone = await LoggedIn("9876543210");
            phone.Do("tap menu.png");
            var s = phone.Do("tap Orders");
            // Orders come newest first, so #1002 is row 1; the date part is checked only by its
            // shape.
            Assert.Matches(@"\[addrview 1\] Pizza Piazza \| Out for Delivery \| Koramangala \| ₹421.9 \| Margherita Pizza x 1, Garlic Bread x 1 \| \w+ \d\d, \d{4} \d+:\d\d [AP]M \| web: \(blank\) \| web: \(blank\)\n", s);
            Assert.Contains("[addrview 2] Spice Route Biryani | Delivered | Koramangala | ₹608 | Chicken Dum Biryani x 2, Gulab Jamun x 1 |", s);
            // A delivered order offers Reorder and Rate Order.
            Assert.Contains("| [Reorder] | [Rate Order] |", s);

            s = phone.Do("tap addrview 2 Spice Route Biryani");
            Assert.Contains("title: [back.png] | ORDER #1001 | Delivered | , 3 Items, ₹608 | [HELP]", s);
            Assert.Contains("Spice Route Biryani\n  14, 5th Block, 80 Feet Road, Koramangala", s);
            Assert.Matches(@"Delivered on : \w+ \d\d \d{4} \d\d:\d\d [AP]M\n  by Ramesh K", s);
            Assert.Contains("[itemsview 1] (nonveg.png) | Chicken Dum Biryani | X | 2 | ₹ 480", s);
            Assert.Contains("[itemsview 2] (veg.png) | Gulab Jamun | X | 1 | ₹ 80", s);
            // The item rows add up to the item total: 480 + 80 = 560.
            Assert.Contains("Item Total\n  ₹560\n  Delivery partner fee\n  ₹0\n  GST and Restaurent Charges\n  ₹48\n  Discount Applied\n  ₹80\n  Paid by cash\n  Bill Total\n  ₹608", s);

            phone.Do("tap back.png");
            s = phone.Do("tap addrview 1 Pizza Piazza");
            Assert.Contains("ORDER #1002 | Out for Delivery", s);
            Assert.Contains("Delivery partner fee\n  ₹0\n  GST and Restaurent Charges\n  ₹43.9\n  Discount Applied\n  ₹50\n  Paid Via Bank\n  Bill Total\n  ₹421.9", s);
            // An order not yet delivered has no delivery date line, and this one was paid via
            // bank.
            Assert.DoesNotContain("Delivered on", s);

            phone.Do("tap back.png");
            // The meat icon switches category, and that category's order list is empty.
            Assert.StartsWith("== MainPage ==", phone.Do("tap meaticon.png"));
            phone.Do("tap menu.png");
            Assert.Contains("[addrview] (empty)", phone.Do("tap Orders"));
        }

        [Fact]
        public async Task ARatedOrderShowsItsRatingAndCannotBeRatedAgain()
        {
            await using var phone = await LoggedIn("9876543210");
            phone.Do("tap menu.png");
            phone.Do("tap Orders");
            var s = phone.Do("tap addrview 2 Rate Order");
            Assert.Contains("Meal From\n  Spice Route Biryani", s);
            Assert.Contains("Delivered By :\n  Ramesh K", s);

            // but4 gives the food 4 stars and horbut5 gives the delivery 5, as the ratings after
            // submit show.
            phone.Do("tap but4");
            phone.Do("tap horbut5");
            phone.Do("tap itemsview 1 thumbsup.png");
            s = phone.Do("tap itemsview 2 thumbsdown.png");
            Assert.Contains("(orderrate4.png)", s);
            Assert.Contains("(orderrate5.png)", s);
            // The chosen thumb switches to its "rat" icon, and the other thumb stays as it was.
            Assert.Contains("[itemsview 1] Chicken Dum Biryani | [thumbsuprat.png] | [thumbsdown.png]", s);
            Assert.Contains("[itemsview 2] Gulab Jamun | [thumbsup.png] | [thumbsdownrat.png]", s);
            phone.Do("type custfeed Hot and on time");

            s = phone.Do("tap S U B M I T");
            Assert.StartsWith("== MyOrders ==", s);
            // Submit returns to MyOrders, where the row now shows both ratings as stars.
            Assert.Contains("| [Rate Order] | web: Food rating ★★★★☆ | web: Delivery rating ★★★★★", s);

            s = phone.Do("tap addrview 2 Rate Order");
            // Reopening a rated order shows no star buttons and no dish ratings, so it cannot be
            // rated twice.
            Assert.DoesNotContain("[but1", s);
            Assert.DoesNotContain("Rate your ordered dishes", s);
        }

        [Fact]
        public async Task APlacedOrderBecomesTheActiveOneAtItsFirstStatus()
        {
            await using var phone = await LoggedIn("9876543210");
            // The order is placed through the backend's cart and order calls, two of one item from
            // restaurant 1, and the reply includes the new number 1003.
            using var backend = new HttpClient();
            await backend.GetStringAsync("http://api.example:42143/items/addtocartord?uname=9876543210&refid=1&itemcode=SR05&quantity=2");
            Assert.Contains("1003", await backend.GetStringAsync("http://api.example:42143/items/placeorder?UserIDH=9876543210&lath=12.9352&longth=77.6245&useraddress=Flat 12B&location=Koramangala"));

            // Tapping the food icon reloads the home page, whose banner now shows the new order at
            // its first status.
            var s = phone.Do("tap Foodiconsel.png");
            Assert.Contains("Order Placed\n  Waiting for Spice Route Biryani to accept your order", s);
            s = phone.Do("tap Order Placed");
            Assert.Contains("ORDER #1003", s);
            Assert.Contains("pin \"Your Location\" 12.9338,77.6221", s);
            Assert.Contains("Spice Route Biryani has received your order", s);

            phone.Do("back");
            phone.Do("tap menu.png");
            s = phone.Do("tap Orders");
            // The new order is listed first, above the order that is on its way.
            Assert.Contains("[addrview 1] Spice Route Biryani | Order Placed | Koramangala | ₹188 | Gulab Jamun x 2 |", s);
            Assert.Contains("[addrview 2] Pizza Piazza | Out for Delivery", s);
        }

        // Without a network the tracking page, MyOrders, an order's bill and the reorders say it failed, and the app
        // keeps running.
        [Fact]
        public async Task WithoutANetworkTheOrderPagesSaySoAndKeepRunning()
        {
            await using var phone = await LoggedIn("9876543210");
            // Each command here must fail while offline; its page text goes to AnswerFailed.
            void Faild(string command) => phone.AnswerFailed(phone.Do(command));
            phone.Offline(true);
            Faild("tap On the way");
            phone.Offline(false);
            phone.Do("back");
            phone.Do("tap menu.png");
            phone.Offline(true);
            Faild("tap Orders");

            phone.Offline(false);
            phone.Do("back");
            phone.Do("tap Orders");
            phone.Do("tap addrview 2 Spice Route Biryani");
            phone.Offline(true);
            Faild("tap REORDER");
            phone.Do("tap back.png");
            Faild("tap addrview 2 Reorder");
            Faild("tap addrview 1 Pizza Piazza");
            // After the last failure, the order details page is still on screen.
            Assert.StartsWith("== OrderDet ==", phone.Text);
        }

        [Fact]
        public async Task APhoneThatWritesADecimalCommaTracksTheOrderAtItsPlaces()
        {
            // New threads without a culture of their own now write numbers with a decimal comma.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                await using var phone = await LoggedIn("9876543210");
                // The pins still show coordinates with a dot, so the map positions do not depend
                // on the phone's culture.
                Assert.Contains("pin \"Pickup Location\" 12.9128,77.6452 | pin \"Delivery Location\" 12.9352,77.6245", phone.Do("tap On the way"));
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public async Task AnotherUserSeesNoneOfTheseOrders()
        {
            await using var phone = await LoggedIn("9123456780");
            // The other user has no order on its way, so the home page shows no banner, and
            // MyOrders is empty.
            Assert.DoesNotContain("ordercomp.png", phone.Text);
            phone.Do("tap menu.png");
            Assert.Contains("[addrview] (empty)", phone.Do("tap Orders"));
        }
    }
}

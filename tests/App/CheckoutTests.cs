// J11 open the cart, J12 place an order, J13 cancel it, J16 reorder (jobs.md), and the bill's rules.
using System.Globalization;
using System.Threading.Tasks;
using Xunit;

namespace AppTests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so the sessions here never drive the
    /// UI at the same time.
    /// </summary>
    [Collection("UI")]
    public class CheckoutTests
    {
        // Asha logged in at Koramangala, on the home page.
        static async Task<Session> Asha()
        {
            // The start location as "<lat>,<lon>", the Koramangala of the comment above.
            var phone = await Session.StartAsync("12.9352,77.6245");
            phone.LogIn("9876543210");
            return phone;
        }

        // Asha with a Chicken Dum Biryani in her cart, on the Cart page.
        static async Task<Session> AshaAtHerCart()
        {
            var phone = await Asha();
            phone.Do("tap Search here");
            phone.Do("type searchitlist Biryani");
            phone.Do("tap LV 2");
            phone.Do("tap Add");
            phone.Do("tap View Cart >");
            return phone;
        }

        [Fact]
        public async Task CheckoutPlacesTheCartAsACashOrderAndHomeShowsIt()
        {
            await using var phone = await AshaAtHerCart();
            var s = phone.Text;
            Assert.StartsWith("== Cart ==", s);
            Assert.Contains("title: [back.png] | Spice Route Biryani", s);
            Assert.Contains("[itemsview 1] Chicken Dum Biryani | X | 1 | ₹ 240", s);

            // No delivery address is chosen yet, so placing the order is refused until one is
            // picked through CHANGE.
            Assert.Contains("-- alert: Alert! / Please select the delivery address", phone.Do("tap PLACE ORDER"));
            phone.Do("answer Ok");
            Assert.Contains("[addrview 2] (work.png) | Work |", phone.Do("tap CHANGE"));
            s = phone.Do("tap addrview 1");
            Assert.Contains("Deliver to\n  Flat 12B, Lakeview Apartments, 5th Cross, 80 Feet Road, Koramangala, Bengaluru, 560034", s);

            s = phone.Do("tap PLACE ORDER");
            Assert.StartsWith("== CancelOrder ==", s);
            // ₹272 = ₹240 items + ₹32 GST and packing + ₹0 delivery, the first address being
            // within free-delivery range (see TheBillFollowsTheDeliveryAddress).
            Assert.Contains("title: [close.png] | ORDER #1003 | Order Placed | , 1 Items, ₹272 |", s);
            Assert.Contains("[itemsview 1] (veg.png) | Chicken Dum Biryani | X | 1 | ₹ 240", s);
            Assert.Contains("Paid by cash\n  Bill Total\n  ₹272", s);
            Assert.Contains("-- popup OrderConfirmed --\n  (thumbs_up.gif)\n  Hi! Order placed\n  Asha Rao\n  Flat 12B,", s);

            s = phone.Do("tap close.png");
            Assert.Contains("Order Placed\n  Waiting for Spice Route Biryani to accept your order", s);
            // Placing the order empties the cart, so home no longer offers View Cart.
            Assert.DoesNotContain("View Cart", s);
        }

        [Fact]
        public async Task CancelWithinTheMinuteTakesTheOrderOffTheBanner()
        {
            await using var phone = await AshaAtHerCart();
            phone.Do("tap CHANGE");
            phone.Do("tap addrview 1");
            phone.Do("tap PLACE ORDER");

            Assert.Contains("-- alert: Alert! / Do you want to cancel this order ?", phone.Do("tap CANCEL"));
            Assert.Contains("-- alert: Alert! / Order cancelled successfully", phone.Do("answer Yes"));
            var s = phone.Do("answer Ok");
            Assert.StartsWith("== MainPage ==", s);
            // The banner goes back to the other order, which is on the way; the cancelled one is
            // gone from it.
            Assert.Contains("On the way\n  Suresh M is on the way", s);
            Assert.DoesNotContain("Order Placed", s);
        }

        // A refused cancellation (the order already cancelled, back on its page once the confirmation has closed) is not
        // reported as made; the page left before its minute is up does not come back over the page the user went to.
        [Fact]
        public async Task ACancelledOrderIsNotCancelledAgainAndItsPageStaysBehind()
        {
            await using var phone = await AshaAtHerCart();
            phone.Do("tap CHANGE");
            phone.Do("tap addrview 1");
            phone.Do("tap PLACE ORDER");
            // Some seconds pass, but the cancel is still within the order's minute.
            phone.Do("wait 5");
            phone.Do("tap CANCEL");
            phone.Do("answer Yes");
            phone.Do("answer Ok");

            Assert.StartsWith("== CancelOrder ==", phone.Do("back"));
            phone.Do("tap CANCEL");
            var s = phone.Do("answer Yes");
            Assert.Contains("-- alert: Alert! / Order could not be cancelled", s);
            Assert.DoesNotContain("Order cancelled successfully", s);
            Assert.StartsWith("== CancelOrder ==", phone.Do("answer Ok"));

            phone.Do("tap close.png");
            phone.Do("tap menu.png");
            phone.Do("tap Orders");
            // Waiting past the minute checks that the cancel page, left earlier, does not come
            // back over MyOrders.
            Assert.StartsWith("== MyOrders ==", phone.Do("wait 60"));
        }

        // Without a network placing the order, the address list, choosing an address and cancelling the order say it
        // failed, and the app keeps running.
        [Fact]
        public async Task WithoutANetworkTheCartAndCheckoutSaySoAndKeepRunning()
        {
            await using var phone = await AshaAtHerCart();
            phone.Do("tap CHANGE");
            phone.Do("tap addrview 1");
            phone.Offline(true);
            // Every command given to Faild must answer with the failure message, and the session
            // must still take commands after it.
            void Faild(string command) => phone.AnswerFailed(phone.Do(command));
            Faild("tap PLACE ORDER");
            Faild("tap Bill Summary");
            phone.Do("back");
            Faild("tap CHANGE");
            phone.Do("back");
            phone.Do("back");
            Faild("tap addrview 1");

            // The network comes back only to place the order; it is cut again so that the cancel
            // alone is what fails.
            phone.Offline(false);
            phone.Do("tap addrview 1");
            phone.Do("tap PLACE ORDER");
            phone.Offline(true);
            phone.Do("tap CANCEL");
            Faild("answer Yes");
            // A failed cancel leaves the user on the order's page.
            Assert.StartsWith("== CancelOrder ==", phone.Text);
        }

        [Fact]
        public async Task APhoneThatWritesADecimalCommaOrdersToTheAddressItChose()
        {
            // de-DE writes numbers with a decimal comma; the order must still go to the address
            // chosen, with Koramangala in its row.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                await using var phone = await AshaAtHerCart();
                phone.Do("tap CHANGE");
                phone.Do("tap addrview 1");
                phone.Do("tap PLACE ORDER");
                phone.Do("tap close.png");
                phone.Do("tap menu.png");
                Assert.Contains("[addrview 1] Spice Route Biryani | Order Placed | Koramangala | ₹272 |", phone.Do("tap Orders"));
            }
            finally
            {
                // Reset in finally so later tests run with the default culture even when this one
                // fails.
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        // Free delivery within 1 km; farther, ₹10 + ₹6 a km less the restaurant's delivery discount, and the item
        // savings; grand total = items + GST and packing + delivery - delivery discount.
        [Fact]
        public async Task TheBillFollowsTheDeliveryAddress()
        {
            await using var phone = await AshaAtHerCart();
            var s = phone.Do("tap Bill Summary");
            // ₹240 + ₹32 + ₹0 = ₹272: the first address is within 1 km, so delivery is free.
            Assert.Contains("Item total\n  ₹240\n  GST and restaurant charges\n  ₹32\n  Delivery Partner Fee\n  ₹0\n  Grand Total\n  ₹272", s);
            // The ₹40 saved here is the item savings; with free delivery there is no delivery
            // discount to add.
            Assert.Contains("You saved\n  ₹40\n  on this order\n  Free delivery", s);

            phone.Do("back");
            phone.Do("tap CHANGE");
            phone.Do("tap addrview 2");
            s = phone.Do("tap Bill Summary");
            // ₹240 + ₹32 + ₹42 fee - ₹20 delivery discount = ₹294.
            Assert.Contains("Delivery Partner Fee\n  ₹42\n  Grand Total\n  ₹294", s);
            Assert.Contains("You saved\n  ₹40\n  on this order\n  ₹20 on delivery fee", s);

            // Opened again from the menu, Cart bills and places the order at the address it shows (Work); the order's
            // bill shows the fee it is charged, after the delivery discount.
            phone.Do("back");
            phone.Do("back");
            phone.Do("back");
            phone.Do("back");
            // From home, Cart must bill at the Work address chosen earlier, not at the first
            // address.
            phone.Do("tap View Cart >");
            Assert.Contains("Delivery Partner Fee\n  ₹42\n  Grand Total\n  ₹294", phone.Do("tap Bill Summary"));
            phone.Do("back");
            s = phone.Do("tap PLACE ORDER");
            // The order's bill shows the fee after the discount: ₹42 - ₹20 = ₹22, and ₹240 + ₹22 +
            // ₹32 = ₹294.
            Assert.Contains("Item Total\n  ₹240\n  Delivery partner fee\n  ₹22\n  GST and Restaurent Charges\n  ₹32\n", s);
            Assert.Contains("Bill Total\n  ₹294", s);
        }

        // Reorder from MyOrders (empty cart) and from OrderDet (the replace question), then View Cart from home and
        // from a closed restaurant's page opens the same cart.
        [Fact]
        public async Task ReorderPutsThePastOrderInTheCart()
        {
            await using var phone = await Asha();
            phone.Do("tap menu.png");
            phone.Do("tap Orders");

            // The cart is empty, so Reorder fills it without asking; 2 × ₹240 = ₹480.
            var s = phone.Do("tap addrview 2 Reorder");
            Assert.StartsWith("== Cart ==", s);
            Assert.Contains("[itemsview 1] Chicken Dum Biryani | X | 2 | ₹ 480\n  [itemsview 2] Gulab Jamun | X | 1 | ₹ 80", s);

            phone.Do("back");
            phone.Do("tap addrview 2 Spice Route Biryani");
            // The cart now holds the first reorder, so reordering again asks before replacing it.
            Assert.Contains("-- alert: Alert! / Already item available in cart do you want replace ?", phone.Do("tap REORDER"));
            Assert.Contains("[itemsview 2] Gulab Jamun | X | 1 | ₹ 80", phone.Do("answer Yes"));

            phone.Do("back");
            phone.Do("back");
            phone.Do("tap foodicon.png");
            Assert.Contains("[itemsview 2] Gulab Jamun", phone.Do("tap View Cart >"));
            phone.Do("back");
            // The comment above has this restaurant's page closed; its View Cart must still open
            // the same cart as home's.
            phone.Do("tap restlist 2");
            Assert.Contains("[itemsview 2] Gulab Jamun", phone.Do("tap View Cart >"));
        }
    }
}

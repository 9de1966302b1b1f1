// Part of the stand-in for the Syrovia backend: backend.md section E (one cart per user, holding items of one
// restaurant; each line carries the item's selling price, discount and image), plus getcartdet for the checkout page.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Cart
    {
        public static void Map(WebApplication app, Store store)
        {
            // E1: puts an item in the cart with the quantity sent (an item of another restaurant starts a new cart).
            Api.Get(app, store, "/items/addtocartord", q => Api.Result(Set(store, q["uname"], q["refid"], q["itemcode"], q.Int("quantity", 1)) ? "1" : "0"));

            // E2: sets the quantity; the app sends the item code as cartid.
            Api.Get(app, store, "/items/addtocartordupd", q =>
            {
                var code = q["cartid"].Trim() != "" ? q["cartid"] : q["itemcode"];
                return Api.Result(Set(store, q["uname"], q["refid"], code, q.Int("quantity", 1)) ? "1" : "0");
            });

            // E3: "-" at quantity 1 removes the line (id is the item code).
            Api.Get(app, store, "/items/updcartdetst", q =>
            {
                var user = store.FindUser(q["uname"]);
                var code = q["id"].Trim();
                var removed = user == null ? 0 : store.CartLines.RemoveAll(l => l.UserId == user.Id && l.ItemCode == code);
                return Api.Result(removed > 0 ? "1" : "0");
            });

            // E4: empties the cart.
            Api.Get(app, store, "/items/addtocartrep", q =>
            {
                Empty(store, store.FindUser(q["uname"]));
                return Api.Result("1");
            });

            // E5: exactly one row; noofitems counts the items (quantities), "0" for an empty cart. The cart is shown
            // whatever main category the page is on (mcategory does not filter it), so the replace prompt still comes.
            Api.Get(app, store, "/items/getordcartsum", q =>
            {
                var cart = store.CartOf(store.FindUser(q["uname"]));
                var restaurant = cart.Count == 0 ? null : store.FindRestaurant(cart[0].RegId);
                return Api.Rows(new
                {
                    noofitems = cart.Sum(l => l.Quantity).ToString(),
                    amount = Store.Invariant(cart.Sum(l => l.Value)),
                    regid = restaurant?.Id.ToString() ?? "",
                    resturent = restaurant?.Name ?? ""
                });
            });

            // E6: the cart's bill for delivery to the position.
            Api.Get(app, store, "/items/getcartsumdet", q =>
            {
                var cart = store.CartOf(store.FindUser(q["uname"]));
                var restaurant = cart.Count == 0 ? store.FindRestaurant(q["regid"]) : store.FindRestaurant(cart[0].RegId);
                var bill = Store.BillFor(restaurant, cart.Select(l => (l.Rate, l.Discount, l.Quantity)), q.Coordinate("lat"), q.Coordinate("tlong"));
                return Api.Rows(BillRow(restaurant, bill, ""));
            });

            // For the checkout page (no caller in the first commit): GET /items/getcartdet?uname=&mcategory=
            // answers the cart's lines as List<Getcartdet>.
            Api.Get(app, store, "/items/getcartdet", q =>
            {
                var user = store.FindUser(q["uname"]);
                return store.CartOf(user).Select(l => new
                {
                    id = l.Id,
                    custid = (long?)user.Id,
                    itemcode = l.ItemCode,
                    itemanames = l.Name,
                    img1 = l.Image,
                    quantity = (double?)l.Quantity,
                    itemrate = (double?)l.Rate,
                    itemvalue = (double?)l.Value,
                    customizeditemname = ""
                }).ToList();
            });
        }

        // Sets the quantity of an item in the user's cart (0 or less removes it).
        public static bool Set(Store store, string uname, string regid, string itemCode, int quantity)
        {
            var user = store.FindUser(uname);
            var restaurant = store.FindRestaurant(regid);
            var item = restaurant?.Items.FirstOrDefault(i => i.Code == itemCode.Trim());
            if (user == null || item == null)
            {
                return false;
            }
            store.CartLines.RemoveAll(l => l.UserId == user.Id && l.RegId != restaurant.Id);
            var line = store.CartLines.FirstOrDefault(l => l.UserId == user.Id && l.ItemCode == item.Code);
            if (quantity <= 0)
            {
                store.CartLines.Remove(line);
                return true;
            }
            if (line == null)
            {
                line = new CartLine { Id = store.NextId(), UserId = user.Id, RegId = restaurant.Id, ItemCode = item.Code };
                store.CartLines.Add(line);
            }
            line.Name = item.Name;
            line.Image = item.Image;
            line.Rate = item.SellingPrice;
            line.Discount = item.Discount;
            line.Quantity = quantity;
            return true;
        }

        public static void Empty(Store store, User user)
        {
            if (user != null)
            {
                store.CartLines.RemoveAll(l => l.UserId == user.Id);
            }
        }

        // A bill row (Getordcartsumdet), for the cart (E6: the gross fee, then its discount) and for an order (F4: the
        // fee charged, after the delivery discount, as its pages show no discount row).
        public static object BillRow(Restaurant restaurant, Bill bill, string paymentType, bool netFee = false)
        {
            return new
            {
                regid = restaurant?.Id.ToString() ?? "",
                resturent = restaurant?.Name ?? "",
                paymenttype = paymentType,
                noofitems = (int?)bill.NoOfItems,
                amount = (double?)bill.Amount,
                totaldiscount = (double?)bill.TotalDiscount,
                totamount = (double?)bill.Total,
                delcchgs = (double?)(netFee ? bill.DeliveryCharge - bill.DeliveryDiscount : bill.DeliveryCharge),
                gstpack = (double?)bill.GstPack,
                deldiscount = (double?)bill.DeliveryDiscount
            };
        }
    }
}

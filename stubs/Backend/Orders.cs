// Part of the stand-in for the Syrovia backend: backend.md section F (orders, their lines and bills, the active-order
// banner, cancel, reorder), plus placeorder for the checkout page.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Orders
    {
        public const string CashOnDelivery = "Cash On Delivery";
        public const string PaidOnline = "Paid Online";

        public static void Map(WebApplication app, Store store)
        {
            // F1: the user's orders, newest first, of the main category when one is given.
            Api.Get(app, store, "/items/getorderinfo", q =>
            {
                var user = store.FindUser(q["uname"]);
                return store.Orders
                    .Where(o => user != null && o.UserId == user.Id && Store.SameCategory(o.MainCategory, q["mcategory"]))
                    .OrderByDescending(o => o.Date)
                    .Select(o => new
                    {
                        ordernumber = o.Number,
                        orderdate = (DateTime?)o.Date,
                        delvertoadd = o.DeliverToAddress,
                        entityname = store.FindRestaurant(o.RegId).Name,
                        orderstatus = o.Status,
                        regid = o.RegId.ToString(),
                        amount = (double?)o.Bill.Total,
                        ordlocation = o.Location,
                        items = string.Join(", ", o.Lines.Select(l => l.Name + " x " + l.Quantity)),
                        foodrate = RatingHtml("Food", o.RestRating),
                        delrate = RatingHtml("Delivery", o.DeliveryRating),
                        maincategory = o.MainCategory,
                        delratevis = o.Status == "Delivered"
                    }).ToList();
            });

            // F2: the order header.
            Api.Get(app, store, "/items/getorder", q =>
            {
                var o = store.FindOrder(q["ordno"]);
                if (o == null)
                {
                    return Api.Rows();
                }
                var r = store.FindRestaurant(o.RegId);
                return Api.Rows(new
                {
                    ordernumber = o.Number,
                    orderdate = (DateTime?)o.Date,
                    delvertoadd = o.DeliverToAddress,
                    entityname = r.Name,
                    ordstatus = o.Status,
                    regid = r.Id.ToString(),
                    entityaddresss = r.Address + ", " + r.Area,
                    delvertoname = o.DeliverToName,
                    deltime = o.DeliveredAt,
                    delby = o.DeliveryBy ?? "",
                    orderstatus = o.Status
                });
            });

            // F3: the order's lines; itemdis is the veg / non-veg mark OrderDet shows before each.
            Api.Get(app, store, "/items/getorddet", q =>
            {
                var o = store.FindOrder(q["ordno"]);
                if (o == null)
                {
                    return Api.Rows();
                }
                var user = store.Users.First(u => u.Id == o.UserId);
                var r = store.FindRestaurant(o.RegId);
                return o.Lines.Select(l => new
                {
                    id = l.Id,
                    custid = (long?)o.UserId,
                    ordno = (long?)o.Number,
                    itemcode = l.Code,
                    itemanames = l.Name,
                    orderby = user.Name,
                    itemvalue = (double?)l.Value,
                    itemrate = (double?)l.Rate,
                    quantity = (double?)l.Quantity,
                    itemdis = r.Items.First(i => i.Code == l.Code).Type == "Veg" ? "veg.png" : "nonveg.png"
                }).ToList();
            });

            // F4: the order's stored bill.
            Api.Get(app, store, "/items/getcartsumord", q =>
            {
                var o = store.FindOrder(q["ordno"]);
                return o == null ? Api.Rows() : Api.Rows(Cart.BillRow(store.FindRestaurant(o.RegId), o.Bill, o.PaymentType, netFee: true));
            });

            // F5: the user's active orders (neither delivered nor cancelled), newest first.
            Api.Get(app, store, "/items/getrecordinfo", q =>
            {
                var user = store.FindUser(q["uname"]);
                return store.Orders
                    .Where(o => user != null && o.UserId == user.Id && o.Active)
                    .OrderByDescending(o => o.Date)
                    .Select(o =>
                    {
                        var r = store.FindRestaurant(o.RegId);
                        return new
                        {
                            id = (int)o.Number,
                            ustatus = o.UStatus,
                            umessage = o.UMessage,
                            delby = o.DeliveryBy ?? "",
                            deldelmes = o.DeliveryMessage,
                            delrestmes = o.RestMessage,
                            entityname = r.Name,
                            deladd = o.DeliverToAddress,
                            dellatlong = o.DeliverLatLong,
                            picklatlong = Store.LatLongText(r.Lat, r.Long),
                            delto = o.DeliverToName,
                            ordernumber = o.Number.ToString(),
                            finalpayable = Store.Money(o.Bill.Total),
                            noofitems = o.Bill.NoOfItems.ToString(),
                            delphone = o.DeliveryPhone ?? "",
                            restphone = r.Phone ?? ""
                        };
                    }).ToList();
            });

            // F6: the user's order is cancelled while the restaurant has not started on it.
            Api.Get(app, store, "/items/canorder", q =>
            {
                var user = store.FindUser(q["uname"]);
                var o = store.FindOrder(q["ordno"]);
                if (user == null || o == null || o.UserId != user.Id || o.Status != "Order Placed")
                {
                    return Api.Result("0");
                }
                SetStatus(store, o, "Cancelled");
                return Api.Result("1");
            });

            // F7: the order's items go back into the user's cart, at today's prices.
            Api.Get(app, store, "/items/reordupd", q =>
            {
                var user = store.FindUser(q["uname"]);
                var o = store.FindOrder(q["ordno"]);
                if (user == null || o == null || o.UserId != user.Id)
                {
                    return Api.Rows(new { Success = "0" });
                }
                foreach (var line in o.Lines)
                {
                    Cart.Set(store, q["uname"], o.RegId.ToString(), line.Code, line.Quantity);
                }
                return Api.Success();
            });

            // For the checkout page (no caller in the first commit), with the fields of the app's unused model setuser:
            // GET /items/placeorder?UserIDH=&regidh=&transid=&useraddress=&lath=&longth=&phone=&location=&mcategory=&netpay=
            // makes an order of the user's cart (its restaurant must be open), billed by the server for delivery to
            // lath/longth ("Cash On Delivery" when transid is empty, else paid online), empties the cart and answers
            // [{"RESULT":"<order number>"}], or [{"RESULT":"0"}] when there is nothing to order. regidh, phone,
            // mcategory and netpay are not needed: the cart names the restaurant and the server makes the bill.
            Api.Get(app, store, "/items/placeorder", q =>
            {
                var user = store.FindUser(q["UserIDH"]);
                var cart = store.CartOf(user);
                var r = cart.Count == 0 ? null : store.FindRestaurant(cart[0].RegId);
                if (r == null || !r.Open)
                {
                    return Api.Result("0");
                }
                var (lat, lon) = (q.Coordinate("lath"), q.Coordinate("longth"));
                var transid = q["transid"].Trim();
                var order = new Order
                {
                    Number = store.Orders.Select(o => o.Number).DefaultIfEmpty(1000).Max() + 1,
                    UserId = user.Id,
                    RegId = r.Id,
                    Date = DateTime.Now,
                    DeliverToName = user.Name,
                    DeliverToAddress = q["useraddress"].Trim(),
                    DeliverLatLong = lat == null || lon == null ? "" : Store.LatLongText(lat.Value, lon.Value),
                    Location = q["location"].Trim(),
                    MainCategory = r.MainCategory,
                    PaymentType = transid == "" ? CashOnDelivery : PaidOnline,
                    TransactionId = transid,
                    Lines = cart.Select(l => new OrderLine { Id = store.NextId(), Code = l.ItemCode, Name = l.Name, Quantity = l.Quantity, Rate = l.Rate, Discount = l.Discount }).ToList(),
                    Bill = Store.BillFor(r, cart.Select(l => (l.Rate, l.Discount, l.Quantity)), lat, lon)
                };
                SetStatus(store, order, "Order Placed");
                store.Orders.Add(order);
                Cart.Empty(store, user);
                return Api.Result(order.Number.ToString());
            });
        }

        // The status and the texts the home banner (ustatus, umessage) and the tracking page (delrestmes after the
        // restaurant's name, deldelmes after the delivery partner's name) show for it.
        public static void SetStatus(Store store, Order o, string status)
        {
            var r = store.FindRestaurant(o.RegId);
            o.Status = status;
            switch (status)
            {
                case "Order Placed":
                    o.UStatus = "Order Placed";
                    o.UMessage = "Waiting for " + r.Name + " to accept your order";
                    o.RestMessage = " has received your order";
                    o.DeliveryMessage = "";
                    break;
                case "Out for Delivery":
                    o.UStatus = "On the way";
                    o.UMessage = o.DeliveryBy + " is on the way with your order";
                    o.RestMessage = " has handed over your order";
                    o.DeliveryMessage = " is on the way to you";
                    break;
                case "Delivered":
                    o.UStatus = "Delivered";
                    o.UMessage = "Delivered by " + o.DeliveryBy;
                    o.RestMessage = "";
                    o.DeliveryMessage = "";
                    break;
                default:
                    o.UStatus = status;
                    o.UMessage = "";
                    o.RestMessage = "";
                    o.DeliveryMessage = "";
                    break;
            }
        }

        public static Order FromSeed(Store store, SeedOrder seed)
        {
            var user = store.Users.First(u => u.Id == seed.User);
            var r = store.FindRestaurant(seed.RegId);
            var address = store.Addresses.First(a => a.Id == seed.Address);
            var (lat, lon) = Store.ParseLatLong(address.LatLong);
            var lines = seed.Lines.Select(l =>
            {
                var item = r.Items.First(i => i.Code == l.Code);
                return new OrderLine { Id = store.NextId(), Code = item.Code, Name = item.Name, Quantity = l.Quantity, Rate = item.SellingPrice, Discount = item.Discount };
            }).ToList();
            var order = new Order
            {
                Number = seed.Number,
                UserId = user.Id,
                RegId = r.Id,
                Date = DateTime.Now.AddHours(-seed.HoursAgo),
                DeliverToName = user.Name,
                DeliverToAddress = address.FullText,
                DeliverLatLong = address.LatLong,
                Location = address.Locality,
                MainCategory = r.MainCategory,
                PaymentType = string.IsNullOrEmpty(seed.TransactionId) ? CashOnDelivery : PaidOnline,
                TransactionId = seed.TransactionId,
                Lines = lines,
                Bill = Store.BillFor(r, lines.Select(l => (l.Rate, l.Discount, l.Quantity)), lat, lon),
                DeliveredAt = seed.DeliveredHoursAgo == null ? null : DateTime.Now.AddHours(-seed.DeliveredHoursAgo.Value),
                DeliveryBy = seed.DeliveryBy,
                DeliveryPhone = seed.DeliveryPhone
            };
            SetStatus(store, order, seed.Status);
            return order;
        }

        // The stored rating as HTML for the orders list: the stars given, or "" before rating.
        private static string RatingHtml(string what, int? stars)
        {
            if (stars == null)
            {
                return "";
            }
            return "<p>" + what + " rating</p><p>" + new string('★', stars.Value) + new string('☆', 5 - stars.Value) + "</p>";
        }
    }
}

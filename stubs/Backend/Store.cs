// Part of the stand-in for the Syrovia backend: its state (in memory, loaded from seed.json at start, reset only by
// a restart) and the computations that several endpoint groups share (users, distances, prices, bills, ratings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Syrovia.Backend
{
    internal sealed class User
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }

    internal sealed class SubCategory
    {
        public string MainCategory { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
    }

    internal sealed class Restaurant
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string MainCategory { get; set; }
        public string Area { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Pincode { get; set; }
        public double Lat { get; set; }
        public double Long { get; set; }
        public string Image { get; set; }
        public string Keyword { get; set; }
        public string Phone { get; set; }
        public bool Open { get; set; }
        public int NextBookDays { get; set; }
        public double Gst { get; set; }
        public double Packing { get; set; }
        public double DeliveryOff { get; set; }
        public bool PureVeg { get; set; }
        public List<int> Ratings { get; set; } = new List<int>();
        public List<Item> Items { get; set; } = new List<Item>();
    }

    internal sealed class Item
    {
        public long Id { get; set; }
        public long RegId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string Type { get; set; }
        public string Uom { get; set; }
        public int UomValue { get; set; }
        public string Image { get; set; }
        public long Price { get; set; }
        public long Discount { get; set; }
        public string Parent { get; set; }

        public long SellingPrice => Price - Discount;
    }

    internal sealed class Offer
    {
        public long Id { get; set; }
        public string OffType { get; set; }
        public long? RegId { get; set; }
        public string MainCategory { get; set; }
        public string Tfrom { get; set; }
        public string Colour { get; set; }
        public string Banner { get; set; }
    }

    internal sealed class Address
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public string AddType { get; set; }
        public string FlatNo { get; set; }
        public string Street { get; set; }
        public string Locality { get; set; }
        public string City { get; set; }
        public string Pincode { get; set; }
        public string Landmark { get; set; }
        public string OthVal { get; set; }
        public string LatLong { get; set; }

        public string FullText => string.Join(", ", new[] { FlatNo, Street, Locality, City, Pincode }.Where(s => !string.IsNullOrWhiteSpace(s)));
    }

    internal sealed class LastLocation
    {
        public long Id { get; set; }
        public string Text { get; set; }
        public string Lat { get; set; }
        public string Long { get; set; }
        public string Pincode { get; set; }
    }

    internal sealed class DeviceLogin
    {
        public string CookId { get; set; }
        public long UserId { get; set; }
        public string Login { get; set; }
    }

    internal sealed class Otp
    {
        public long UserId { get; set; }
        public string CookId { get; set; }
        public string Code { get; set; }
        public DateTime Expires { get; set; }
    }

    internal sealed class CartLine
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public long RegId { get; set; }
        public string ItemCode { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public int Quantity { get; set; }
        public long Rate { get; set; }
        public long Discount { get; set; }

        public long Value => Rate * Quantity;
    }

    internal sealed class OrderLine
    {
        public long Id { get; set; }
        public string Code { get; set; }
        public int Quantity { get; set; }
        public string Name { get; set; }
        public long Rate { get; set; }
        public long Discount { get; set; }
        public int? Rating { get; set; }

        public long Value => Rate * Quantity;
    }

    internal sealed class Order
    {
        public long Number { get; set; }
        public long UserId { get; set; }
        public long RegId { get; set; }
        public DateTime Date { get; set; }
        public string Status { get; set; }
        public string DeliverToName { get; set; }
        public string DeliverToAddress { get; set; }
        public string DeliverLatLong { get; set; }
        public string Location { get; set; }
        public string MainCategory { get; set; }
        public string PaymentType { get; set; }
        public string TransactionId { get; set; }
        public Bill Bill { get; set; }
        public DateTime? DeliveredAt { get; set; }
        public string DeliveryBy { get; set; }
        public string DeliveryPhone { get; set; }
        public string UStatus { get; set; }
        public string UMessage { get; set; }
        public string RestMessage { get; set; }
        public string DeliveryMessage { get; set; }
        public int? RestRating { get; set; }
        public int? DeliveryRating { get; set; }
        public string Feedback { get; set; }
        public List<OrderLine> Lines { get; set; } = new List<OrderLine>();

        public bool Active => Status != "Delivered" && Status != "Cancelled";
    }

    internal sealed class Bill
    {
        public int NoOfItems { get; set; }
        public double Amount { get; set; }
        public double TotalDiscount { get; set; }
        public double DeliveryCharge { get; set; }
        public double DeliveryDiscount { get; set; }
        public double GstPack { get; set; }
        public double Total { get; set; }
    }

    internal sealed class RecentSearch
    {
        public long Id { get; set; }
        public string CookId { get; set; }
        public long? UserId { get; set; }
        public long? RegId { get; set; }
        public string SearchType { get; set; }
        public string Text { get; set; }
        public string MainCategory { get; set; }
    }

    internal sealed class OutboxMessage
    {
        public long N { get; set; }
        public string Kind { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }

    // The shape of seed.json.
    internal sealed class Seed
    {
        public List<User> Users { get; set; } = new List<User>();
        public List<SubCategory> SubCategories { get; set; } = new List<SubCategory>();
        public List<Restaurant> Restaurants { get; set; } = new List<Restaurant>();
        public List<Offer> Offers { get; set; } = new List<Offer>();
        public List<Address> Addresses { get; set; } = new List<Address>();
        public List<SeedOrder> Orders { get; set; } = new List<SeedOrder>();
    }

    internal sealed class SeedOrder
    {
        public long Number { get; set; }
        public long User { get; set; }
        public long RegId { get; set; }
        public double HoursAgo { get; set; }
        public string Status { get; set; }
        public long Address { get; set; }
        public string TransactionId { get; set; }
        public List<SeedLine> Lines { get; set; } = new List<SeedLine>();
        public double? DeliveredHoursAgo { get; set; }
        public string DeliveryBy { get; set; }
        public string DeliveryPhone { get; set; }
    }

    internal sealed class SeedLine
    {
        public string Code { get; set; }
        public int Quantity { get; set; }
    }

    internal sealed class Store
    {
        public const double ServeRadiusKm = 6;

        public List<User> Users { get; private set; }
        public List<SubCategory> SubCategories { get; private set; }
        public List<Restaurant> Restaurants { get; private set; }
        public List<Offer> Offers { get; private set; }
        public List<Address> Addresses { get; private set; }
        public List<Order> Orders { get; } = new List<Order>();
        public List<DeviceLogin> Logins { get; } = new List<DeviceLogin>();
        public List<Otp> Otps { get; } = new List<Otp>();
        public List<CartLine> CartLines { get; } = new List<CartLine>();
        public Dictionary<long, LastLocation> LastLocations { get; } = new Dictionary<long, LastLocation>();
        public List<RecentSearch> RecentSearches { get; } = new List<RecentSearch>();
        public List<OutboxMessage> Outbox { get; } = new List<OutboxMessage>();

        private long lastId = 1000;

        public long NextId()
        {
            return ++lastId;
        }

        public static Store Load(string seedFile)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            var store = new Store
            {
                Users = seed.Users,
                SubCategories = seed.SubCategories,
                Restaurants = seed.Restaurants,
                Offers = seed.Offers,
                Addresses = seed.Addresses
            };
            var itemId = 0;
            foreach (var restaurant in store.Restaurants)
            {
                foreach (var item in restaurant.Items)
                {
                    item.Id = ++itemId;
                    item.RegId = restaurant.Id;
                }
            }
            foreach (var order in seed.Orders)
            {
                store.Orders.Add(Backend.Orders.FromSeed(store, order));
            }
            return store;
        }

        // Users: "uname" is the phone or the e-mail the user logged in with (backend.md §0.2), which finds the user
        // while logged in with it even after the profile has changed it (§A12-A14).
        public User FindUser(string login)
        {
            login = (login ?? "").Trim();
            if (login == "")
            {
                return null;
            }
            return Users.FirstOrDefault(u => u.Phone == login || string.Equals(u.Email, login, StringComparison.OrdinalIgnoreCase))
                ?? Users.FirstOrDefault(u => Logins.Any(l => l.UserId == u.Id && string.Equals(l.Login, login, StringComparison.OrdinalIgnoreCase)));
        }

        public Restaurant FindRestaurant(string regid)
        {
            return long.TryParse((regid ?? "").Trim(), out var id) ? FindRestaurant(id) : null;
        }

        public Restaurant FindRestaurant(long id)
        {
            return Restaurants.FirstOrDefault(r => r.Id == id);
        }

        public Order FindOrder(string ordno)
        {
            return long.TryParse((ordno ?? "").Trim(), out var number) ? Orders.FirstOrDefault(o => o.Number == number) : null;
        }

        public List<CartLine> CartOf(User user)
        {
            return user == null ? new List<CartLine>() : CartLines.Where(l => l.UserId == user.Id).ToList();
        }

        public static bool SameCategory(string mainCategory, string filter)
        {
            return string.IsNullOrWhiteSpace(filter) || string.Equals(mainCategory, filter.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool Contains(string text, string part)
        {
            return !string.IsNullOrEmpty(text) && text.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        // Distances: haversine from the restaurant's seed coordinates; null when the position is unknown.
        public static double? DistanceKm(Restaurant restaurant, double? lat, double? lon)
        {
            if (lat == null || lon == null)
            {
                return null;
            }
            const double earthKm = 6371;
            double Rad(double degrees) => degrees * Math.PI / 180;
            var dLat = Rad(lat.Value - restaurant.Lat);
            var dLon = Rad(lon.Value - restaurant.Long);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(restaurant.Lat)) * Math.Cos(Rad(lat.Value)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * earthKm * Math.Asin(Math.Sqrt(a));
        }

        public static bool Serves(Restaurant restaurant, double? lat, double? lon)
        {
            var km = DistanceKm(restaurant, lat, lon);
            return km != null && km <= ServeRadiusKm;
        }

        // Restaurants delivering to the position, nearest first.
        public List<Restaurant> Near(double? lat, double? lon, string mainCategory)
        {
            return Restaurants
                .Where(r => SameCategory(r.MainCategory, mainCategory) && Serves(r, lat, lon))
                .OrderBy(r => DistanceKm(r, lat, lon))
                .ToList();
        }

        public static string KmText(double? km)
        {
            return km == null ? "" : km.Value.ToString("0.0", CultureInfo.InvariantCulture) + " km";
        }

        public static string Money(double amount)
        {
            return "₹" + amount.ToString("0.##", CultureInfo.InvariantCulture);
        }

        // Delivery is free within 1 km; beyond that ₹10 plus ₹6 a km, in whole rupees.
        public static double DeliveryFee(double? km)
        {
            var distance = km ?? 0;
            return distance <= 1 ? 0 : Math.Round(10 + 6 * distance);
        }

        public static string DeliveryChargeText(double? km)
        {
            if (km == null)
            {
                return "";
            }
            var fee = DeliveryFee(km);
            return fee == 0 ? "Free delivery" : "Delivery charge " + Money(fee);
        }

        // "Up to 14% OFF" from the largest item discount of the menu; "" when nothing is discounted.
        public string DiscountText(Restaurant restaurant)
        {
            var best = restaurant.Items.Where(i => i.Price > 0).Select(i => (double)i.Discount / i.Price).DefaultIfEmpty(0).Max();
            return best <= 0 ? "" : "Up to " + Math.Floor(best * 100).ToString(CultureInfo.InvariantCulture) + "% OFF";
        }

        public static string DeliveryDiscountText(Restaurant restaurant)
        {
            return restaurant.DeliveryOff <= 0 ? "" : Money(restaurant.DeliveryOff) + " OFF on delivery";
        }

        // The restaurant's rating: earlier customers' ratings in the seed plus the ratings given on orders.
        public double? Rating(Restaurant restaurant)
        {
            var all = restaurant.Ratings.Concat(Orders.Where(o => o.RegId == restaurant.Id && o.RestRating != null).Select(o => o.RestRating.Value)).ToList();
            return all.Count == 0 ? null : Math.Round(all.Average(), 1);
        }

        public string RatingText(Restaurant restaurant)
        {
            var rating = Rating(restaurant);
            return rating == null ? "New" : rating.Value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        public string NextBookDate(Restaurant restaurant)
        {
            return restaurant.Open || restaurant.NextBookDays <= 0 ? "" : DateTime.Today.AddDays(restaurant.NextBookDays).ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
        }

        // The bill of some lines of one restaurant delivered to a position: item total at selling prices, the item
        // savings, GST and packing, the delivery fee by distance less the restaurant's delivery discount.
        public static Bill BillFor(Restaurant restaurant, IEnumerable<(long Rate, long Discount, int Quantity)> lines, double? lat, double? lon)
        {
            var list = lines.ToList();
            var bill = new Bill
            {
                NoOfItems = list.Sum(l => l.Quantity),
                Amount = list.Sum(l => l.Rate * l.Quantity),
                TotalDiscount = list.Sum(l => l.Discount * l.Quantity)
            };
            if (restaurant == null || bill.NoOfItems == 0)
            {
                return bill;
            }
            bill.DeliveryCharge = DeliveryFee(DistanceKm(restaurant, lat, lon));
            bill.DeliveryDiscount = Math.Min(restaurant.DeliveryOff, bill.DeliveryCharge);
            bill.GstPack = Math.Round(bill.Amount * restaurant.Gst / 100 + restaurant.Packing, 2);
            bill.Total = Math.Round(bill.Amount + bill.DeliveryCharge + bill.GstPack - bill.DeliveryDiscount, 2);
            return bill;
        }

        public static (double? Lat, double? Long) ParseLatLong(string latLong)
        {
            var parts = (latLong ?? "").Split(',');
            if (parts.Length != 2)
            {
                return (null, null);
            }
            double? Parse(string s) => double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : null;
            return (Parse(parts[0]), Parse(parts[1]));
        }

        public static string LatLongText(double lat, double lon)
        {
            return Invariant(lat) + "," + Invariant(lon);
        }

        public static string Invariant(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public void Send(string kind, string to, string subject, string text)
        {
            Outbox.Add(new OutboxMessage { N = Outbox.Count + 1, Kind = kind, To = to, Subject = subject, Text = text });
        }
    }
}

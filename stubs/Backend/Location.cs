// Part of the stand-in for the Syrovia backend: backend.md section B (the user's last delivery location and the
// saved addresses).
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;

namespace Syrovia.Backend
{
    internal static class Location
    {
        public static void Map(WebApplication app, Store store)
        {
            // B1: records the user's current delivery location (one per user). Answers "1" even without a user,
            // so that a guest can go on.
            Api.Get(app, store, "/rest/Saveaddress", q =>
            {
                var user = store.FindUser(q["UserIDH"]);
                var lat = q.Coordinate("lath");
                var lon = q.Coordinate("longth");
                if (user != null && lat != null && lon != null)
                {
                    store.LastLocations.TryGetValue(user.Id, out var previous);
                    var pincode = q["pincode"].Trim();
                    if (pincode == "")
                    {
                        var numbers = Regex.Matches(q["address"], @"\b\d{6}\b");
                        pincode = numbers.Count > 0 ? numbers[numbers.Count - 1].Value : previous?.Pincode ?? "";
                    }
                    store.LastLocations[user.Id] = new LastLocation
                    {
                        Id = previous?.Id ?? store.NextId(),
                        Text = q["address"].Trim(),
                        Lat = Store.Invariant(lat.Value),
                        Long = Store.Invariant(lon.Value),
                        Pincode = pincode
                    };
                }
                return Api.Success();
            });

            // B2: 0 or 1 row; lat/long as invariant numeric strings.
            Api.Get(app, store, "/items/address_user_cart", q =>
            {
                var user = store.FindUser(q["UserIDH"]);
                if (user == null || !store.LastLocations.TryGetValue(user.Id, out var last))
                {
                    return Api.Rows();
                }
                return Api.Rows(new { id = last.Id, last_location = last.Text, last_latitude = last.Lat, last_longitude = last.Long, last_pincode = last.Pincode, username = user.Name ?? "" });
            });

            // B3
            Api.Get(app, store, "/items/getuseradd", q =>
            {
                var user = store.FindUser(q["uname"]);
                return store.Addresses.Where(a => user != null && a.UserId == user.Id).Select(a => new
                {
                    id = a.Id,
                    addtype = a.AddType,
                    useraddress = a.FullText,
                    latlong = a.LatLong,
                    userphone = user.Phone ?? "",
                    addname = a.OthVal ?? "",
                    img1 = Icon(a.AddType)
                }).ToList();
            });

            // B4: read with [0]; an unknown address gets an empty row.
            Api.Get(app, store, "/items/getuseraddid", q =>
            {
                var user = store.FindUser(q["uname"]);
                var id = q.Long("id");
                var a = store.Addresses.FirstOrDefault(x => user != null && x.UserId == user.Id && x.Id == id) ?? new Address { AddType = "", LatLong = "" };
                return Api.Rows(new
                {
                    id = a.Id,
                    userphone = long.TryParse(user?.Phone, out var phone) ? phone : (long?)null,
                    useraddress = a.Street ?? "",
                    usercity = a.City ?? "",
                    userpin = long.TryParse(a.Pincode, out var pin) ? pin : (long?)null,
                    latlong = a.LatLong ?? "",
                    landmark = a.Landmark ?? "",
                    flatno = a.FlatNo ?? "",
                    addtype = a.AddType ?? "",
                    addname = a.OthVal ?? "",
                    locality = a.Locality ?? "",
                    othval = a.OthVal ?? ""
                });
            });

            // B5: adds an address, or with the id that EditAddress sends, updates that address of the user's.
            Api.Get(app, store, "/items/useraddupd", q =>
            {
                var user = store.FindUser(q["uname"]);
                var (lat, lon) = Store.ParseLatLong(q["latlong"]);
                var id = q.Long("id");
                var a = id == null ? new Address { Id = store.NextId(), Landmark = "" } : store.Addresses.FirstOrDefault(x => user != null && x.UserId == user.Id && x.Id == id);
                if (user == null || lat == null || lon == null || a == null)
                {
                    return Api.Rows(new { Success = "0" });
                }
                a.UserId = user.Id;
                a.AddType = q["addtype"].Trim();
                a.FlatNo = q["flatno"].Trim();
                a.Street = q["useradd"].Trim();
                a.Locality = q["locality"].Trim();
                a.City = q["city"].Trim();
                a.Pincode = q["pincode"].Trim();
                a.OthVal = q["othval"].Trim();
                a.LatLong = Store.LatLongText(lat.Value, lon.Value);
                if (id == null)
                {
                    store.Addresses.Add(a);
                }
                return Api.Success();
            });

            // B6
            Api.Get(app, store, "/items/deluseradd", q =>
            {
                var user = store.FindUser(q["uname"]);
                var id = q.Long("id");
                var removed = store.Addresses.RemoveAll(a => user != null && a.UserId == user.Id && a.Id == id);
                return Api.Rows(new { Success = removed > 0 ? "1" : "0" });
            });
        }

        // The icons the app ships for each address type.
        private static string Icon(string addType)
        {
            switch (addType)
            {
                case "Home": return "home.png";
                case "Work": return "work.png";
                case "Freinds \\ Family": return "freinds.png";
                default: return "location.png";
            }
        }
    }
}
